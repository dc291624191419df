/*
 * Defines two enums for push notification work: one names the parameters a request can carry, the
 * other lists the results a push server request can return. Result codes are fixed integers, and
 * each result carries a Description attribute holding a text key.
 */
namespace ZalraVo.Terminal.DataModel.Components
{
    /// <summary>
    /// Members take implicit values in declaration order, Tts as 0 through EventData as 8, so
    /// inserting or reordering members shifts every later value.
    /// </summary>
    internal enum PushNotificationsParameters
    {
        Tts,
        Login,
        Password,
        AuthenticationToken,
        Topic,
        Body,
        OldToken,
        EventType,
        EventData
    }

    internal enum PushServerRequestResult
    {
        /// <summary>
        /// Failure is -1 and is the only negative code; Success is 0, and the remaining members
        /// count up from 1.
        /// </summary>
        [System.ComponentModel.Description("PushServerRequestResult_Failure")]
        Failure = -1,
        [System.ComponentModel.Description("PushServerRequestResult_Success")]
        Success = 0,
        [System.ComponentModel.Description("PushServerRequestResult_InvalidPassword")]
        InvalidPassword = 1,
        [System.ComponentModel.Description("PushServerRequestResult_InternalServerError")]
        InternalServerError = 2,
        [System.ComponentModel.Description("PushServerRequestResult_ConnectionNotEstablished")]
        ConnectionNotEstablished = 3,
        [System.ComponentModel.Description("PushServerRequestResult_PushMessagingIsOff")]
        PushMessagingIsOff = 4,
        [System.ComponentModel.Description("PushServerRequestResult_PushNotificationsNotEnabled")]
        PushNotificationsNotEnabled = 5,
        [System.ComponentModel.Description("PushServerRequestResult_InvalidToken")]
        InvalidToken = 6,
        [System.ComponentModel.Description("PushServerRequestResult_MessageNotDelivered")]
        MessageNotDelivered = 7,
        [System.ComponentModel.Description("PushServerRequestResult_NotAllParametersSpecified")]
        NotAllParametersSpecified = 8,
        [System.ComponentModel.Description("PushServerRequestResult_ServerNotEnabled")]
        ServerNotEnabled = 9,
        [System.ComponentModel.Description("PushServerRequestResult_PushMessagingIsOffForServer")]
        PushMessagingIsOffForServer = 10,
        /// <summary>
        /// Unlike the other members, this one's Description key comes from the
        /// ConnectionStateReason group rather than the PushServerRequestResult group.
        /// </summary>
        [System.ComponentModel.Description("ConnectionStateReason_BlockedAccount")]
        AccountIsBlocked = 11,
        [System.ComponentModel.Description("PushServerRequestResult_InvalidLogin")]
        InvalidLogin = 12,
        /// <summary>
        /// Codes 13 and 14 have no member here, so casting either integer gives an unnamed enum
        /// value.
        /// </summary>
        [System.ComponentModel.Description("PushServerRequestResult_InvalidAppType")]
        InvalidAppType = 15,
        [System.ComponentModel.Description("PushServerRequestResult_ApplicationNotSubscribedToNotifications")]
        ApplicationNotSubscribedToNotifications = 16
    };
}
