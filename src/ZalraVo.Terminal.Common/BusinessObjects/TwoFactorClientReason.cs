/*
 * Two-factor reasons valued -1 to 5. None, Unknown, ClientResponse and ClientResume are marked
 * Obsolete, leaving ServerRequest, ServerSuccess and ServerError unmarked.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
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
    }
}
