/*
 * Order states; over the wire each travels as its number, 0 to 2.
 */
namespace iPartnerApp.Enums
{
    public enum OrderStatus
    {
        RejectedOrder,
        Requested,
        DriverAccepted
    }
}
