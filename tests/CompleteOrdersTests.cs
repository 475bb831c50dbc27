/*
 * Drives the third tab against the test server. The history list first shows entries 901 and 902.
 * When the server returns no entries, Refresh hides the list and shows the server's message in the
 * empty panel, and with entries again Refresh brings the list back. A reply that is not JSON ends
 * in an alert whose text starts with "Error: ".
 */
using PhoneHost;
using Xamarin.Forms;
using Xunit;
using static iPartnerApp.Tests.Server;

namespace iPartnerApp.Tests
{
    public class CompleteOrdersTests
    {
        [Fact]
        public void ListsHistoryShowsTheServersMessageWhenNoneAndAnAlertOnError()
        {
            Start(Data(History));
            Phone.Run(() => Phone.Command("tab 3"));
            var page = Phone.Run(() => Phone.Tabs.CurrentPage);
            var list = page.FindByName<ListView>("historylistview");
            var panel = page.FindByName<Grid>("NoHistoryGrid");
            Wait(() => list.ItemsSource is List<OrderHistoryInfo> history && history.Select(h => h.OrderId).SequenceEqual(new[] { 901, 902 }));

            Serve(Data("[]"));
            Phone.Run(() => Phone.Command("tap Refresh"));
            Wait(() => panel.IsVisible && !list.IsVisible && page.FindByName<Label>("TextData").Text == "No completed orders yet");

            Serve(Data(History));
            Phone.Run(() => Phone.Command("tap Refresh"));
            Wait(() => list.IsVisible && !panel.IsVisible && list.ItemsSource is List<OrderHistoryInfo>);

            var alerts = Alerts();
            Serve("not json");
            Phone.Run(() => Phone.Command("tap Refresh"));
            Wait(() => alerts.Any(alert => alert.StartsWith("Error: ")));
        }
    }
}
