// Stand-in for DevExpress.Mvvm, which no registry serves: delivers messages to the recipients registered for their type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Recipients are held weakly: a recipient that is collected stops receiving without
    /// Unregister. A handler that is a method of its recipient is held weakly too; any other
    /// handler (a lambda) lives as long as its registration.
    /// </summary>
    public class Messenger
    {
        private readonly List<Registration> registrations = new List<Registration>();

        public static Messenger Default { get; set; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            Action<object, object> handler;
            if (recipient != null && ReferenceEquals(action.Target, recipient))
            {
                MethodInfo method = action.Method;
                handler = (target, message) => ((Action<TMessage>)Delegate.CreateDelegate(typeof(Action<TMessage>), target, method))((TMessage)message);
            }
            else
            {
                handler = (target, message) => action((TMessage)message);
            }
            lock (registrations)
                registrations.Add(new Registration(typeof(TMessage), recipient, handler));
        }

        /// <summary>Delivers the message to every live recipient registered for exactly TMessage.</summary>
        public void Send<TMessage>(TMessage message)
        {
            Registration[] targets;
            lock (registrations)
            {
                registrations.RemoveAll(r => !r.IsAlive);
                targets = registrations.Where(r => r.MessageType == typeof(TMessage)).ToArray();
            }
            foreach (Registration registration in targets)
                registration.Invoke(message);
        }

        public void Unregister(object recipient)
        {
            lock (registrations)
                registrations.RemoveAll(r => !r.IsAlive || r.IsFor(recipient));
        }

        private sealed class Registration
        {
            private readonly WeakReference recipient;
            private readonly Action<object, object> handler;

            public Registration(Type messageType, object recipient, Action<object, object> handler)
            {
                MessageType = messageType;
                this.recipient = recipient == null ? null : new WeakReference(recipient);
                this.handler = handler;
            }

            public Type MessageType { get; }

            public bool IsAlive => recipient == null || recipient.IsAlive;

            public bool IsFor(object target) => recipient != null && ReferenceEquals(recipient.Target, target);

            public void Invoke(object message)
            {
                object target = recipient?.Target;
                if (recipient == null || target != null)
                    handler(target, message);
            }
        }
    }
}
