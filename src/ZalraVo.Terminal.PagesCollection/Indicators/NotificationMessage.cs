/*
 * Immutable message that carries a sender, a target object and a notification string, with no
 * behavior of its own.
 */
namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    internal class NotificationMessage
    {
        public object Sender { get; }
        public object Target { get; }
        public string Notification { get; }

        public NotificationMessage(object sender, object target, string notification)
        {
            Sender = sender;
            Target = target;
            Notification = notification;
        }
    }
}
