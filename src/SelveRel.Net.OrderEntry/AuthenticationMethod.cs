/*
 * Authentication method codes read from and written to login requests.
 */
namespace SelveRel.Net.OrderEntry
{
    public enum AuthenticationMethod : int
    {
        Credentials = 1,
        Oauth = 2
    }
}
