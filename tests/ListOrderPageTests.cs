/*
 * Tests for the order list page, run against the local order server: each test writes server data,
 * starts the phone app, and polls the UI thread until the list, row template or alert matches what
 * is expected.
 */
using Acr.UserDialogs;
using iPartnerApp.Model;
using iPartnerApp.Views.Cells;
using PhoneHost;
using Xamarin.Forms;
using Xunit;
using static iPartnerApp.Tests.Server;

namespace iPartnerApp.Tests
{
    public class ListOrderPageTests
    {
        /// <summary>
        /// The list named "myList" on the first tab's page.
        /// </summary>
        private static ListView List => Phone.Tabs.Children[0].FindByName<ListView>("myList");

        /// <summary>
        /// Returns the listed order ids in display order, or an empty array while ItemsSource is
        /// null.
        /// </summary>
        public static int[] Listed() => ((IEnumerable<OrderInfo>)List.ItemsSource ?? new OrderInfo[0]).Select(o => o.OrderId).ToArray();

        [Fact]
        public void TheFeedIsMergedIntoTheListSortedByExpressPrice()
        {
            // Order 3 has status 0 and is left out of the expected list, and 70 beats 50, so the
            // list reads 2 then 1.
            Start(Data("[]", (1, 50, 2), (2, 70, 2), (3, 90, 0)));
            Wait(() => Listed().SequenceEqual(new[] { 2, 1 }));

            // Raising order 1's price to 100 moves it ahead of order 2.
            Serve(Data("[]", (1, 100, 2), (2, 70, 2), (3, 90, 0)));
            Wait(() => Listed().SequenceEqual(new[] { 1, 2 }));

            Serve(Data("[]", (1, 100, 2), (3, 90, 0)));
            Wait(() => Listed().SequenceEqual(new[] { 1 }));

            Serve("not json");
            // Unparsable data must empty the list and leave no loading dialog up.
            Wait(() => Listed().Length == 0 && UserDialogs.Instance.LoadingTitle == null);
        }

        [Fact]
        public void RotationSwapsTheRowTemplateBeforeAndAfterThePageAppearsAgain()
        {
            Start(Data("[]"));
            (Type, int) Row(string command)
            {
                // Each command is followed by building one row from the current template, so the
                // check covers the template as well as the row height.
                Phone.Command(command);
                return (List.ItemTemplate.CreateContent().GetType(), List.RowHeight);
            }

            Phone.Run(() =>
            {
                Assert.Equal((typeof(OrderCellLandscape), 126), Row("rotate landscape"));
                Assert.Equal((typeof(DriverOrders), 84), Row("rotate portrait"));
                // Switching away and back makes the page appear again, so the second pair of
                // rotations checks the swap after it reappears.
                Phone.Command("tab 2");
                Phone.Command("tab 1");
                Assert.Equal((typeof(OrderCellLandscape), 126), Row("rotate landscape"));
                Assert.Equal((typeof(DriverOrders), 84), Row("rotate portrait"));
            });
        }

        [Fact]
        public void LogOutShowsItsAlert()
        {
            Start(Data("[]"));
            // Subscribing before the tap makes sure the alert it raises is recorded.
            var alerts = Alerts();
            Phone.Run(() => Phone.Command("tap LogOut"));
            Wait(() => alerts.Contains("Save Button: Message"));
        }
    }
}
