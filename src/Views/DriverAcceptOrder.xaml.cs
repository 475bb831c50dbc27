/*
 * Shows a popup that asks a driver to accept an order within a 30-second countdown, drawn on a
 * circular gauge. The constructor builds the gauge, subscribes TimerTick to a one-second timer and
 * fills the address label. Each tick lowers _time and moves the needle. At zero, the order is
 * rejected unless a send has already begun. A tap accepts the order instead; both paths go through
 * SendOrderStatus, which sets _sendingOrder, awaits the data service, then pops the popup and
 * stops the timer.
 */
using System;
using iPartnerApp.Model;
using iPartnerApp.WebServices;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace iPartnerApp.Views
{
	public partial class DriverAcceptOrder : PopupPage, IDisposable
	{
		private readonly OrderInfo _order;
		private bool _sendingOrder;
		private ITimer _timer;
		/// <summary>
		/// Seconds left; it also sets the gauge's end value, so changing it rescales the dial.
		/// </summary>
		private int _time = 30;

		public DriverAcceptOrder(OrderInfo order)
		{
			InitializeComponent();
			Title = "QUARORIO GAS PARTNER APP";

			AnimationName = AnimationsName.Bottom;
			IsCloseOnBackgroundClick = false;
			IsSystemPadding = true;
			IsAnimating = true;
			Padding = 35;

			var backgroundColor = Color.FromHex("C51400");
			var foregroundColor = Color.White;
			var fromT = 0;
			double toT = _time;

			// The thick red band from 0 to 3 marks the last three seconds; range2 covers the rest
			// up to _time.
			var range1 = new Syncfusion.SfGauge.XForms.Range
			{
				StartValue = fromT,
				EndValue = 3,
				Thickness = 12,
				Color = backgroundColor
			};
			var range2 = new Syncfusion.SfGauge.XForms.Range
			{
				StartValue = 3,
				EndValue = toT,
				Thickness = 6,
				Color = foregroundColor
			};

			// The needle starts at the full 30 and TimerTick moves it down.
			var needlePointer = new Syncfusion.SfGauge.XForms.NeedlePointer
			{
				Value = toT,
				Type = Syncfusion.SfGauge.XForms.PointerType.Needle,
				LengthFactor = 0.6,
				Thickness = 2,
				KnobColor = backgroundColor,
				KnobRadius = 5,
				Color = Color.FromHex("E0A501")
			};

			var scale = new Syncfusion.SfGauge.XForms.Scale
			{
				StartAngle = 135,
				SweepAngle = 270,
				Interval = 1,
				StartValue = fromT,
				EndValue = toT,
				RimThickness = 2,
				RimColor = backgroundColor,
				LabelOffset = 0.2,
				MinorTicksPerInterval = 0,
				LabelColor = foregroundColor,
				LabelFontSize = 16,
				MajorTickSettings = new Syncfusion.SfGauge.XForms.TickSettings
				{
					Color = foregroundColor,
					Length = 16,
					Offset = 0,
					Thickness = 2
				},
				MinorTickSettings = new Syncfusion.SfGauge.XForms.TickSettings
				{
					Color = backgroundColor,
					Length = 4,
					Offset = 0.03,
					Thickness = 2
				},
				Pointers = { needlePointer },
				Ranges = { range1, range2 }
			};

			xCircularGauge.Scales.Add(scale);

			if (!CrossConnectivity.Current.IsConnected)
				MainTabPage.ShowNoNetwork(Navigation);

			// NewInstance gives this popup its own timer, and 1000 ms means one tick per second.
			_timer = DependencyService.Get<ITimer>(DependencyFetchTarget.NewInstance);
			_timer.Tick += TimerTick;
			_timer.Interval = 1000;

			if (order != null)
			{
				_order = order;
				xLabel.Text = new Converters.OrderAdressTextConverter().Convert(_order, _order.GetType(), null, null).ToString();

				DependencyService.Get<ISoundPlay>()?.PlaySound2();
			}
		}

		public AnimationsName AnimationName { get; private set; }

		/// <summary>
		/// The flag is set before the await, so a later tap or timeout sees a send in progress and
		/// skips its own.
		/// </summary>
		private async void SendOrderStatus(int orderId, Enums.OrderStatus orderStatus)
		{
			_sendingOrder = true;

			await DependencyService.Get<DataService>().SetOrderStatus(orderId, orderStatus);

			Close();
		}

		~DriverAcceptOrder()
		{
			Dispose();
		}

		private void Close()
		{
			PopupNavigation.PopAsync();
			Dispose();
		}

		private void TimerTick(object sender, EventArgs e)
		{
			// Starting from 30, thirty ticks bring the needle to 0, and the next tick takes the
			// else branch.
			if (_time > 0)
			{
				_time--;

				Device.BeginInvokeOnMainThread(() =>
				{
					xCircularGauge.Scales[0].Pointers[0].Value = _time;
				});
			}
			else
			{
				// Unsubscribing makes this handler send the rejection at most once.
				_timer.Tick -= TimerTick;
				if (_sendingOrder == false)
				{
					_order.OrderStatus = Enums.OrderStatus.RejectedOrder;
					SendOrderStatus(_order.OrderId, _order.OrderStatus);
				}
			}
		}

		public void Dispose()
		{
			// The null check lets both the finalizer and Close call Dispose without failing the
			// second time.
			if (_timer == null)
				return;

			_timer.StopTimer();
			_timer = null;
		}

		/// <summary>
		/// Returning true swallows the back button, so the driver must answer by tapping or let the
		/// timeout run out.
		/// </summary>
		protected override bool OnBackButtonPressed() => true;

		private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
			// The tapped view is disabled to block repeated taps.
			var view = sender as View;
			if (view != null)
				view.IsEnabled = false;

			if (_sendingOrder)
				return;
			
			_order.OrderStatus = Enums.OrderStatus.DriverAccepted;
			SendOrderStatus(_order.OrderId, _order.OrderStatus);
		}
	}
}
