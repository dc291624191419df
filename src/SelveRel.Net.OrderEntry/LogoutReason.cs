/*
 * Logout reason codes. Undefined stands apart at 100, outside the 1 to 5 run.
 */
namespace SelveRel.Net.OrderEntry
{
    public enum LogoutReason : int
    {
        UserRequested = 1,
        InactiveConnection = 2,
        ServerError = 3,
        OldSession = 4,
        TreadDisabled = 5,
        Undefined = 100
    }
}
