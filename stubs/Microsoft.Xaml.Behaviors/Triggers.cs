// Stand-in for Microsoft.Xaml.Behaviors, which no registry serves: triggers that run their actions when an element raises an event.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// The actions are the value of a dependency property, so their bindings take the element's
    /// DataContext.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        protected TriggerBase()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, AssociatedObject))
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("The trigger is already attached to another object.");
            AssociatedObject = dependencyObject;
            Actions.Attach(dependencyObject);
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null)
                return;
            OnDetaching();
            Actions.Detach();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        /// <summary>
        /// Each action runs in turn with no PreviewInvoke event first, so nothing can cancel the
        /// run, unlike the library's TriggerBase, which raises PreviewInvoke and stops when a
        /// handler sets Cancelling.
        /// </summary>
        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions)
                action.CallInvoke(parameter);
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// Runs the actions, with the event's arguments, each time the element raises the event
    /// named EventName (Loaded unless set).
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        private static readonly MethodInfo OnEventMethod = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private string eventName = "Loaded";
        private EventInfo subscribedEvent;
        private Delegate handler;

        public string EventName
        {
            get { return eventName; }
            set
            {
                Unsubscribe();
                eventName = value;
                if (AssociatedObject != null)
                    Subscribe();
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Subscribe();
        }

        protected override void OnDetaching()
        {
            Unsubscribe();
            base.OnDetaching();
        }

        private void Subscribe()
        {
            subscribedEvent = AssociatedObject.GetType().GetEvent(eventName)
                ?? throw new ArgumentException($"{AssociatedObject.GetType().Name} has no event {eventName}.");
            handler = Delegate.CreateDelegate(subscribedEvent.EventHandlerType, this, OnEventMethod);
            subscribedEvent.AddEventHandler(AssociatedObject, handler);
        }

        private void Unsubscribe()
        {
            subscribedEvent?.RemoveEventHandler(AssociatedObject, handler);
            subscribedEvent = null;
            handler = null;
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }

    public abstract class TriggerAction : Animatable, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// Any element is taken, even while the action is attached elsewhere, whereas the library's
        /// TriggerAction throws when an action already hosted is attached to a second object.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
        }

        public void Detach()
        {
            AssociatedObject = null;
        }

        internal void CallInvoke(object parameter)
        {
            if (AssociatedObject != null)
                Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>Executes Command when the trigger fires and the command can execute; with PassEventArgsToCommand, the event's args are its parameter.</summary>
    public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty PassEventArgsToCommandProperty =
            DependencyProperty.Register("PassEventArgsToCommand", typeof(bool), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public bool PassEventArgsToCommand
        {
            get { return (bool)GetValue(PassEventArgsToCommandProperty); }
            set { SetValue(PassEventArgsToCommandProperty, value); }
        }

        /// <summary>
        /// The argument is only the event's args or null; the library's InvokeCommandAction also
        /// reads CommandParameter, EventArgsConverter and EventArgsParameterPath, none of which
        /// this stub has.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            ICommand command = Command;
            object argument = PassEventArgsToCommand ? parameter : null;
            if (command != null && command.CanExecute(argument))
                command.Execute(argument);
        }
    }
}
