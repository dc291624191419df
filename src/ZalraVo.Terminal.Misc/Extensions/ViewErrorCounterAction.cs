/*
 * A Behaviors trigger action that keeps a net count of validation errors. It adds one for each
 * Added event and subtracts one for each Removed event. The count is held in a dependency property
 * so that it can be bound.
 */
using Microsoft.Xaml.Behaviors;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public class ViewErrorCounterAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty ViewErrorCounterProperty =
            DependencyProperty.Register("ViewErrorCounter",
                typeof(int), typeof(ViewErrorCounterAction), new PropertyMetadata(0));

        public ViewErrorCounterAction()
        {
            // Stores 0 as a local value, the same as the metadata default.
            ViewErrorCounter = 0;
        }

        public int ViewErrorCounter
        {
            get { return Convert.ToInt32(GetValue(ViewErrorCounterProperty)); }
            set { SetValue(ViewErrorCounterProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // The direct cast throws for a parameter of any other type. A null parameter passes
            // the cast and changes nothing.
            var validationEventArgs = (ValidationErrorEventArgs)parameter;
            if (validationEventArgs != null)
            {
                // There is no floor or ceiling, so the value is just the net of the Added and
                // Removed events seen.
                if (validationEventArgs.Action == ValidationErrorEventAction.Added)
                {
                    ViewErrorCounter++;
                    return;
                }
                if (validationEventArgs.Action == ValidationErrorEventAction.Removed)
                {
                    ViewErrorCounter--;
                }
            }
        }
    }
}
