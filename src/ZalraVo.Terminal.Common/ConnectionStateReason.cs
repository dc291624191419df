/*
 * Lists the reasons a connection changed state. Each reason has a fixed integer and a Description
 * resource key for its display text. Because every value is written out, the numbers are not
 * consecutive: 15, 17 to 24, 26, 30 to 33, 35 and 36 are undefined. Casting one of those integers
 * still gives a ConnectionStateReason, but it matches no member and has no description.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common
{
    /// <summary>
    /// Values are fixed explicitly, so None sits at -1 and Unknown at 0; a default-initialized
    /// field therefore reads as Unknown, not None.
    /// </summary>
    public enum ConnectionStateReason
    {
        /// <summary>
        /// Description holds a resource key for the display text, not the text itself; renaming a
        /// key needs a matching resource entry.
        /// </summary>
        [Description("ConnectionStateReason_None")]
        None = -1,
        [Description("ConnectionStateReason_Unknown")]
        Unknown = 0,
        [Description("ConnectionStateReason_NetworkError")]
        NetworkError = 1,
        /// <summary>
        /// Timeout (2) and LoginTimeout (9) are separate members, each with its own resource key.
        /// </summary>
        [Description("ConnectionStateReason_Timeout")]
        Timeout = 2,
        [Description("ConnectionStateReason_BlockedAccount")]
        BlockedAccount = 3,
        [Description("ConnectionStateReason_ClientInitiated")]
        ClientInitiated = 4,
        [Description("ConnectionStateReason_InvalidCredentials")]
        InvalidCredentials = 5,
        [Description("ConnectionStateReason_SlowConnection")]
        SlowConnection = 6,
        [Description("ConnectionStateReason_InvalidSession")]
        InvalidSession = 7,
        [Description("ConnectionStateReason_ServerError")]
        ServerError = 8,
        [Description("ConnectionStateReason_LoginTimeout")]
        LoginTimeout = 9,
        [Description("ConnectionStateReason_LoginDeleted")]
        LoginDeleted = 10,
        [Description("ConnectionStateReason_ServerLogout")]
        ServerLogout = 11,
        [Description("ConnectionStateReason_MustChangePassword")]
        MustChangePassword = 12,
        [Description("ConnectionStateReason_ConfigurationChanged")]
        ConfigurationChanged = 13,
        [Description("ConnectionStateReason_ThrottlingPressure")]
        ThrottlingPressure = 14,
        /// <summary>
        /// AccessDenied is pinned at 16, so 15 is skipped. From here the values jump to 25, then 27
        /// to 29, 34 and 37.
        /// </summary>
        [Description("ConnectionStateReason_AccessDenied")]
        AccessDenied = 16,
        [Description("ConnectionStateReason_LoginInBanList")]
        LoginInBanList = 25,
        [Description("ConnectionStateReason_NotImplemented")]
        NotImplemented = 27,
        [Description("ConnectionStateReason_OtpExpired")]
        OtpExpired = 28,
        [Description("ConnectionStateReason_PasswordChanged")]
        PasswordChanged = 29,
        [Description("ConnectionStateReason_ServerChanged")]
        ServerChanged = 34,
        /// <summary>
        /// SoftwareUpdateRequired is the highest value, 37. A member added after it without an
        /// explicit value takes 38.
        /// </summary>
        [Description("ConnectionStateReason_SoftwareUpdateRequired")]
        SoftwareUpdateRequired = 37,
    }
}
