namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// What a push notification is about: the kind of event and its id or value.
    /// </summary>
    public struct PushNotificationEventInfo
    {
        public PushNotificationEventInfo(PushNotificationEventType type, string data)
        {
            EventType = type;
            EventData = data;
        }

        public PushNotificationEventType EventType { get; }

        public string EventData { get; }
    }
}
