/*
 * Holds a list of history entries under HistoryList.
 */
using System.Collections.Generic;

namespace iPartnerApp
{
    public class OrderHistoryResult
    {
        public List<OrderHistoryInfo> HistoryList { get; set; }
    }
}
