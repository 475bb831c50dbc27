namespace iPartnerApp.Views.Cells
{
    /// <summary>
    /// The portrait row that the page starts with; it shows the order as OrderCell does.
    /// </summary>
    public class DriverOrders : OrderCell
    {
    }
}
