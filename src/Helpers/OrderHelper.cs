/*
 * Fetches the order history through the registered DataService; a failed call faults the returned
 * task.
 */
using System.Threading.Tasks;
using iPartnerApp.WebServices;
using Xamarin.Forms;

namespace iPartnerApp.Helpers
{
    public static class OrderHelper
    {
        public static Task<OrderHistoryResponse> GetUserOrderHistoryList()
        {
            return DependencyService.Get<DataService>().GetOrderHistory();
        }
    }
}
