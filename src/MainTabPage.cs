/*
 * Main screen of three tabs that keeps the order list fed from the server. On first appearance it
 * fetches orders at once and then every five seconds, on a timer that never stops itself. Each
 * fetch goes to the order list page, and each Requested order whose id is new to _offeredOrders is
 * offered in a popup, so an order is offered once for the page's life.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iPartnerApp.Enums;
using iPartnerApp.Views;
using iPartnerApp.WebServices;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace iPartnerApp
{
    public class MainTabPage : TabbedPage
    {
        private readonly ListOrderPage _listOrderPage = new ListOrderPage();
        private readonly HashSet<int> _offeredOrders = new HashSet<int>();
        private bool _feeding;

        public MainTabPage()
        {
            Children.Add(_listOrderPage);
            Children.Add(new TodayOrdersPage { Title = "Today" });
            Children.Add(new CompleteOrders());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Appearing again, as after a modal page closes, must not start a second timer.
            if (_feeding)
                return;

            _feeding = true;
            FeedOrders();
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                FeedOrders();
                return true;
            });
        }

        /// <summary>
        /// Hands the server's orders to the list and offers each newly Requested order once.
        /// </summary>
        private async void FeedOrders()
        {
            var orders = await DependencyService.Get<DataService>().GetOrders();
            // A failed fetch hands null to the list page too, and the loop below then sees no
            // orders.
            _listOrderPage.UpdateOrders(orders);
            foreach (var order in orders ?? Enumerable.Empty<Model.OrderInfo>())
            {
                if (order.OrderStatus == OrderStatus.Requested && _offeredOrders.Add(order.OrderId))
                    await Navigation.PushPopupAsync(new DriverAcceptOrder(order));
            }
        }

        public static void ShowNoNetwork(INavigation navigation)
        {
            navigation.PushModalAsync(new ContentPage
            {
                Title = "No network",
                Content = new Label { Text = "No network connection. Check your connection and try again." }
            });
        }
    }
}
