namespace SelveRel.Net.Core
{
    /// <summary>
    /// Wraps a session Message in the typed view of a core message, sharing its Info and Data.
    /// </summary>
    internal class Cast
    {
        public static DisconnectMessage DisconnectMessage(Message message)
        {
            return new DisconnectMessage(message.Info, message.Data);
        }
    }
}
