/*
 * The history reply: its entries in Data and the server's Message.
 */
using System.Collections.Generic;

namespace iPartnerApp
{
    public class OrderHistoryResponse
    {
        public List<OrderHistoryInfo> Data { get; set; }

        public string Message { get; set; }
    }
}
