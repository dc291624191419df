/*
 * Reasons a login can be rejected, numbered 1 to 15. LoginReject stores one as an unsigned integer
 * at its offset 8.
 */
namespace SelveRel.Net.OrderEntry
{
    public enum LoginRejectReason : int
    {
        InvalidUsernameOrPassword = 1,
        InvalidRequest = 2,
        TooManyDuplicatedLogins = 3,
        AccountDisabled = 4,
        InvalidDeviceId = 5,
        UnknownDevice = 6,
        UnknownSession = 7,
        UnknownAppId = 8,
        NoAvailableConnection = 9,
        UnknownAuthenticationMethod = 10,
        FixedTokenWasNotSet = 11,
        InvalidAccessToken = 12,
        ServerAuthenticationBusy = 13,
        InvalidCertificate = 14,
        UnknownCertificateThumbprint = 15
    }
}
