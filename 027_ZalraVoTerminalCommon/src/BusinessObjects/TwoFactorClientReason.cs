using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Obsolete members are still valid values and must stay until nothing refers to them.
    /// </summary>
    public enum TwoFactorClientReason
    {
        [Obsolete("Needs to delete if FDK2")]
        None = -1,
        [Obsolete("Needs to delete if FDK2")]
        Unknown = 0,
        ServerRequest = 1,
        ServerSuccess = 2,
        ServerError = 3,
        [Obsolete("Needs to delete if FDK2")]
        ClientResponse = 4,
        [Obsolete("Needs to rename to ServerResume")]
        ClientResume = 5,
        Email = 6,
        InputField = 7,
        Logon = 8,
        NewSession = 9,
        PhoneCall = 10,
        QrField = 11,
        SessionResume = 12,
        TwoFactorCodeSent = 13,
        TwoFactorLoginRequestReceived = 14,
        WrongPin = 15,
    }
}
