/*
 * One entry of the order history as the server sends it, plus formatted text for display.
 */
using System;

namespace iPartnerApp
{
    public class OrderHistoryInfo
    {
        public int OrderId { get; set; }
        public string ProductName { get; set; }
        public string DriverName { get; set; }
        public DateTime OrderDate { get; set; }
        public int Qty { get; set; }
        public string VehicleNo { get; set; }
        public string ProductPhotoURL { get; set; }
        public decimal Price { get; set; }
        public string DriverPhotoURL { get; set; }
        public string PaymentMode { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Day, month, year and 24-hour time; each slash becomes the current culture's date
        /// separator.
        /// </summary>
        public string FormattedOrderDate => OrderDate.ToString("dd/MM/yyyy HH:mm");

        /// <summary>
        /// A price of 12.5 gives "$ 12.50", with the culture's decimal separator.
        /// </summary>
        public string FormattedPrice => "$ " + Price.ToString("0.00");

        public string FormatedStatus => "Status : " + Status;
    }
}
