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
        [Description("ConnectionStateReason_Aborted")]
        Aborted = 15,
        [Description("ConnectionStateReason_AccessDenied")]
        AccessDenied = 16,
        [Description("ConnectionStateReason_AccountBlocked")]
        AccountBlocked = 17,
        [Description("ConnectionStateReason_AccountNotFound")]
        AccountNotFound = 18,
        [Description("ConnectionStateReason_ApplicationRequested")]
        ApplicationRequested = 19,
        [Description("ConnectionStateReason_CancelPassword")]
        CancelPassword = 20,
        [Description("ConnectionStateReason_ClientLogout")]
        ClientLogout = 21,
        [Description("ConnectionStateReason_ConfigChanged")]
        ConfigChanged = 22,
        [Description("ConnectionStateReason_ConnectionTimeout")]
        ConnectionTimeout = 23,
        [Description("ConnectionStateReason_Deleted")]
        Deleted = 24,
        [Description("ConnectionStateReason_LoginInBanList")]
        LoginInBanList = 25,
        [Description("ConnectionStateReason_LoginInPurgatory")]
        LoginInPurgatory = 26,
        [Description("ConnectionStateReason_NotImplemented")]
        NotImplemented = 27,
        [Description("ConnectionStateReason_OtpExpired")]
        OtpExpired = 28,
        [Description("ConnectionStateReason_PasswordChanged")]
        PasswordChanged = 29,
        [Description("ConnectionStateReason_PasswordExpired")]
        PasswordExpired = 30,
        [Description("ConnectionStateReason_ResetPassword")]
        ResetPassword = 31,
        [Description("ConnectionStateReason_ResetPasswordIPBanned")]
        ResetPasswordIPBanned = 32,
        [Description("ConnectionStateReason_ServerBlocked")]
        ServerBlocked = 33,
        [Description("ConnectionStateReason_ServerChanged")]
        ServerChanged = 34,
        [Description("ConnectionStateReason_ServerConnectionError")]
        ServerConnectionError = 35,
        [Description("ConnectionStateReason_SlowCommunication")]
        SlowCommunication = 36,
        [Description("ConnectionStateReason_SoftwareUpdateRequired")]
        SoftwareUpdateRequired = 37,
        [Description("ConnectionStateReason_TerminatedByClient")]
        TerminatedByClient = 38,
        [Description("ConnectionStateReason_Throttling")]
        Throttling = 39,
        [Description("ConnectionStateReason_Unspecified")]
        Unspecified = 40,
        [Description("ConnectionStateReason_UserMustChangePassword")]
        UserMustChangePassword = 41,
        [Description("ConnectionStateReason_UserRequest")]
        UserRequest = 42,
        [Description("ConnectionStateReason_WrongLogin")]
        WrongLogin = 43,
    }
}
