/*
 * Tests for how the app handles orders offered by the server: the offer page is shown, accepting
 * or letting it lapse posts one status to the server, and the offer is not opened twice.
 */
using iPartnerApp.Views;
using PhoneHost;
using Xunit;
using static iPartnerApp.Tests.Server;

namespace iPartnerApp.Tests
{
    public class OrderFeedTests
    {
        private static bool Offered() => Phone.Shown is DriverAcceptOrder;

        [Fact]
        public void StartListsTheServersOrdersAndOffersTheRequestedOneOnce()
        {
            Start(File.ReadAllText("sample.json"));
            Wait(Offered);
            // The sample data list order 1002 ahead of 1001.
            Assert.Equal(new[] { 1002, 1001 }, Phone.Run(() => ListOrderPageTests.Listed()));

            // Waiting past later data refreshes checks that the same offer is not pushed again, so
            // only one modal stays on the stack.
            Thread.Sleep(6000);
            Assert.Equal(1, Phone.Run(() => Phone.App.MainPage.Navigation.ModalStack.Count));
        }

        [Fact]
        public void AcceptSendsDriverAcceptedOnceAndClosesTheOffer()
        {
            Start(Data("[]", (7, 10, 1)));
            Wait(Offered);
            Phone.Run(() =>
            {
                Phone.Command("tap acceptImage");
                // The second tap checks that a repeated accept posts nothing more.
                Phone.Command("tap acceptImage");
            });
            Wait(() => !Offered());
            // Gives the server time to print the posted status before it is read.
            Thread.Sleep(500);
            Assert.Equal(new[] { "order 7: status 2" }, Posted());
        }

        [Fact]
        public void BackLeavesTheOfferAndItsLapseSendsRejectedOrderOnce()
        {
            Start(Data("[]", (8, 10, 1)));
            Wait(Offered);
            // Back must not dismiss the offer.
            Phone.Run(() => Phone.Command("back"));
            Assert.True(Phone.Run(Offered));

            // The offer closes on its own once it lapses, which can take up to 45 seconds.
            Wait(() => !Offered(), 45);
            Thread.Sleep(1500);
            Assert.Equal(new[] { "order 8: status 0" }, Posted());
        }
    }
}
