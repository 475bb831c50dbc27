using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using iPartnerApp.Enums;
using iPartnerApp.Model;
using Newtonsoft.Json;

[assembly: Xamarin.Forms.Dependency(typeof(iPartnerApp.WebServices.DataService))]

namespace iPartnerApp.WebServices
{
    public class DataService
    {
        private static readonly HttpClient Client = new HttpClient();

        // The server's address; the platform project fills it before the app starts.
        public static string ServerUrl { get; set; }

        /// <summary>
        /// The orders the server holds for the driver; null when the call fails.
        /// </summary>
        public async Task<List<OrderInfo>> GetOrders()
        {
            try
            {
                return await Get<List<OrderInfo>>("orders");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts the order's status; returns the order as the server now holds it, null when the call fails.
        /// </summary>
        public async Task<OrderInfo> SetOrderStatus(int orderId, OrderStatus orderStatus)
        {
            try
            {
                var body = new StringContent(JsonConvert.SerializeObject(orderStatus), Encoding.UTF8, "application/json");
                var response = await Client.PostAsync(ServerUrl + "/orders/" + orderId + "/status", body);
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<OrderInfo>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Task<OrderHistoryResponse> GetOrderHistory() => Get<OrderHistoryResponse>("history");

        private async Task<T> Get<T>(string path)
        {
            return JsonConvert.DeserializeObject<T>(await Client.GetStringAsync(ServerUrl + "/" + path));
        }
    }
}
