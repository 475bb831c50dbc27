/*
 * A Xamarin.Forms page that shows orders in the list view myList and swaps its row template and
 * height when the device orientation changes. The orientation handler is subscribed through
 * MessagingCenter in the constructor, removed in OnDisappearing and added again in OnAppearing,
 * with _isSubscribed recording whether it is currently active. UpdateOrders merges an incoming
 * list into _orders by OrderId, and the Orders getter hands the view a copy sorted by
 * ExpressPrice. SendStatusOrder posts a status through DataService and then tells the matching
 * order to refresh its status text.
 */
using Acr.UserDialogs;
using DeviceOrientation.Forms.Plugin.Abstractions;
using iPartnerApp.Enums;
using iPartnerApp.Model;
using iPartnerApp.Views.Cells;
using iPartnerApp.WebServices;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace iPartnerApp
{
    public partial class ListOrderPage : ContentPage
    {
        #region private props

        /// <summary>
        /// True while the orientation handler is registered, so OnAppearing subscribes again only
        /// after OnDisappearing has cleared it.
        /// </summary>
        private bool _isSubscribed;

        private List<OrderInfo> OrderList;

        protected DataService DataService = DependencyService.Get<DataService>();

        #endregion private props

        #region commands

        private Command<OrderInfo> _startCommand;
        private Command<OrderInfo> _onHoldCommand;
        private Command<OrderInfo> _displayActionCommand;
        private Command<OrderInfo> _navigateCommand;
        private Command<OrderInfo> _bellCommand;
        private Command<OrderInfo> _collectCommand;

        #endregion commands

        #region props
        private ObservableCollection<OrderInfo> _orders = new ObservableCollection<OrderInfo>();
        public ObservableCollection<OrderInfo> Orders
        {
            get
            {
                // Every read builds a new collection sorted by ExpressPrice, highest first, so
                // prices 5, 20, 10 come out as 20, 10, 5; later changes to _orders do not reach a
                // view bound to an earlier copy.
                return new ObservableCollection<OrderInfo>(_orders.OrderByDescending(x => x.ExpressPrice));
            }
            set
            {
                // Replaces the backing collection as given; the sorting only happens when Orders
                // is read.
                _orders = value;
            }
        }
    
        #endregion props

        #region methods

        public ListOrderPage()
        {
            try
            {
                InitializeComponent();
                BackgroundColor = Color.FromHex("#c2C2C2");
                if (Device.OS==TargetPlatform.Android)
                {
                    BackgroundColor = Color.FromHex("#c2c2c2");
                }

                #region subscribe Change Orientation Logic
                DeviceOrientations currentOriention = DependencyService.Get<IDeviceOrientation>().GetOrientation();
                // Landscape uses OrderCellLandscape and portrait uses DriverOrders, here and in the
                // subscription made again in OnAppearing.
                CreateDataTemplateByorientation(currentOriention == DeviceOrientations.Landscape ? typeof(Views.Cells.OrderCellLandscape) : typeof(Views.Cells.DriverOrders), currentOriention);
                // Subscribing here lets the page react from its first display, and setting the
                // flag keeps OnAppearing from adding a second handler.
                MessagingCenter.Subscribe<DeviceOrientationChangeMessage>(this, DeviceOrientationChangeMessage.MessageId, message =>
                {
                    CreateDataTemplateByorientation(message.Orientation == DeviceOrientations.Landscape ? typeof(Views.Cells.OrderCellLandscape) : typeof(Views.Cells.DriverOrders), message.Orientation);
                });
                _isSubscribed = true;
                #endregion
            }
            catch (Exception)
            {
            }

            LogOut.Clicked += (sender, e) =>
            {
                UserDialogs.Instance.Alert("Message", "Save Button");
            };
        }

        /// <summary>
        /// Adjusts the size of individual items in the specified list view.
        /// </summary>
        /// <param name="type">The Type of data template used to style each item</param>
        private void CreateDataTemplateByorientation(Type type, DeviceOrientations orientation)
        {
            DataTemplate dataTemplate = new DataTemplate(type);

            //custom logic
            myList.RowHeight = orientation == DeviceOrientations.Landscape ? Device.OnPlatform<int>(126, 126, 190) : Device.OnPlatform<int>(84, 84, 126);
            dataTemplate.CreateContent();
            // Setting a new ItemTemplate makes the list build its cells again from the chosen cell
            // type.
            myList.ItemTemplate = dataTemplate;
        }

        private async void SendStatusOrder(int orderId, OrderStatus orderStatus)
        {
            // The loading dialog stays up for the whole request and is hidden afterwards whether
            // or not a result came back.
            UserDialogs.Instance.Loading("Sending");
            var result = await DataService.SetOrderStatus(orderId, orderStatus);
            if (result != null)
            {
                // The sorted copy holds the same OrderInfo objects as _orders, so raising the
                // change on the found order updates whichever cell is bound to it.
                var order = Orders.FirstOrDefault(x => x.OrderId == orderId);
                if (order != null)
                    order.OnPropertyChanged("OrderStatusText");
            }

            UserDialogs.Instance.Loading(null).Hide();
        }

        private async void RefreshListview()
        {
            try
            {
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error",
                            ex.Message + "Page : HistoryPage , Method : OnAppearing()",
                            "Ok");
            }
        }

        private bool _isEmpty;
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }
            set
            {
                // Assigning the current value again raises no change notification.
                if (_isEmpty == value)
                    return;

                _isEmpty = value;
                OnPropertyChanged("IsEmpty");
            }
        }

        /// <summary>
        /// Merges the server list into _orders keyed by OrderId, and resets ItemsSource only when
        /// something was added, replaced or removed.
        /// </summary>
        public void UpdateOrders(List<OrderInfo> orders)
        {
            UserDialogs.Instance.Loading("Loading");
            
            if (orders == null)
            {
                // When the page is already marked empty, the list has been cleared before, so it
                // is not cleared or rebound again.
                if (!IsEmpty)
                {
                    _orders.Clear();
                    myList.ItemsSource = Orders;
                }
                IsEmpty = true;
                UserDialogs.Instance.Loading(null).Hide();
                return;
            }

            IsEmpty = false;
            var flag = false;
            // Only orders at or above Requested are merged: an unknown OrderId is appended, and
            // one that differs by Equals from the stored entry is replaced by removing the old
            // entry and adding the new one.
            foreach (var order in orders.Where(x => x.OrderStatus >= OrderStatus.Requested))
            {
                var oldOrder = _orders.FirstOrDefault(x => x.OrderId == order.OrderId);
                if (oldOrder == null)
                {
                    _orders.Add(order);
                    if (!flag)
                    {
                        flag = true;
                    }
                    continue;
                }

                if (!order.Equals(oldOrder))
                {
                    _orders.Remove(oldOrder);
                    _orders.Add(order);
                    if (!flag)
                    {
                        flag = true;
                    }
                }
            }

            // Any stored order whose OrderId is missing from the incoming list is removed. The
            // check runs against the unfiltered list, so a stored order that is still sent keeps
            // its place even if its status is now below Requested.
            for (int i = 0; i < _orders.Count; i++)
            {
                // check for deleted orders
                var newOrder = orders.FirstOrDefault(x => x.OrderId == _orders[i].OrderId);
                if (newOrder == null)
                {
                    _orders.Remove(_orders[i]);
                    flag = true;
                    // Stepping back keeps the index on the element that moved into the freed slot;
                    // with ids 1, 2, 3 and incoming 1, 3, id 2 is removed at index 1 and index 1
                    // is checked again, now holding id 3.
                    i--;
                    continue;
                }
            }

            // Orders is a fresh copy, so the view shows the merged state only after it is
            // reassigned here, once an order was added, replaced or removed.
            if (flag)
            {
                myList.ItemsSource = Orders;
            }
            UserDialogs.Instance.Loading(null).Hide();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            #region Subscribe Orientation Change Event
            // The constructor or an earlier OnAppearing already registered the handler, and a
            // second registration would run the template rebuild twice.
            if (_isSubscribed)
                return;

            MessagingCenter.Subscribe<DeviceOrientationChangeMessage>(this, DeviceOrientationChangeMessage.MessageId, message =>
            {
                CreateDataTemplateByorientation(message.Orientation == DeviceOrientations.Landscape ? typeof(Views.Cells.OrderCellLandscape) : typeof(Views.Cells.DriverOrders), message.Orientation);
            });
            _isSubscribed = true;
            #endregion
        }

        protected override void OnDisappearing()
        {
            // While the page is hidden no template is rebuilt, and after it reappears the template
            // changes only when the next orientation message arrives.
            MessagingCenter.Unsubscribe<DeviceOrientationChangeMessage>(this, DeviceOrientationChangeMessage.MessageId);
            base.OnDisappearing();
            _isSubscribed = false;
        }

        void OnRefreshTapped(object sender, EventArgs e)
        {
        }

        #endregion methods

        #region destructor

        ~ListOrderPage()
        {
            Dispose();
        }

        public void Dispose()
        {
            GC.Collect();
        }
        #endregion
    }
}
