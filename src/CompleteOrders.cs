/*
 * Loads the signed-in user's order history through OrderHelper and shows it on this page. It
 * fetches again each time the page appears and whenever the Refresh button or a refresh tap fires.
 * RefreshListview sets an OrderHistoryResult holding the response data as the BindingContext.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace iPartnerApp
{
	public partial class CompleteOrders : ContentPage
	{
		List<OrderHistoryInfo> HistoryList = null;

		public CompleteOrders()
		{
			try
			{
				InitializeComponent();

				this.BackgroundColor = Color.FromHex("#c2C2C2");
				if (Device.OS == TargetPlatform.Android)
				{
					this.BackgroundColor = Color.FromHex("#c2c2c2");
				}
			}
			catch (Exception ex)
			{
				
			}
			Refresh.Clicked += (sender, e) =>
			{
				RefreshListview();
			};
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			RefreshListview();
		}

		async void RefreshListview()
		{
			try
			{
				OrderHistoryResponse result = await Helpers.OrderHelper.GetUserOrderHistoryList();
				// A null response leaves the previous binding and visibility untouched.
				if (result != null)
				{
					OrderHistoryResult historyResult = new OrderHistoryResult();
					historyResult.HistoryList = result.Data;
					this.BindingContext = historyResult;
					// Null Data: swap the list for the message panel showing the server's text;
					// otherwise the list shows again.
					NoHistoryGrid.IsVisible = result.Data == null;
					historylistview.IsVisible = result.Data != null;
					if (result.Data == null)
					{
						TextData.Text = (result.Message).ToString();
					}
				}
			}
			catch (Exception ex)
			{
				// Callers of an async void method cannot catch its exceptions, so failures surface
				// here as an alert.
				await DisplayAlert("Error", ex.Message + "Page : HistoryPage , Method : OnAppearing()", "Ok");
			}
		}

		public void OnBackClicked(object sender, EventArgs e)
		{
		}

		void BtnOK(object sender, EventArgs e)
		{
		}

		void OnRefreshTapped(object sender, EventArgs e)
		{
			RefreshListview();
		}

		~CompleteOrders()
		{
			Dispose();
		}

		/// <summary>
		/// Also called from the finalizer: clears the list field and forces a garbage collection.
		/// </summary>
		public void Dispose()
		{
			HistoryList = null;
			GC.Collect();
		}
	}
}
