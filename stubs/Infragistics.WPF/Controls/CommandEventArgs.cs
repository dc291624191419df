// Stand-in for Infragistics WPF, which no registry serves: the arguments of the events raised before and after a control runs one of its commands.
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Windows.Controls.Events
{
    public class ExecutingCommandEventArgs : RoutedEventArgs
    {
        public ExecutingCommandEventArgs(RoutedEvent routedEvent, object source, RoutedCommand command)
            : base(routedEvent, source)
        {
            Command = command;
        }

        public RoutedCommand Command { get; }

        public bool Cancel { get; set; }
    }

    public class ExecutedCommandEventArgs : RoutedEventArgs
    {
        public ExecutedCommandEventArgs(RoutedEvent routedEvent, object source, RoutedCommand command)
            : base(routedEvent, source)
        {
            Command = command;
        }

        public RoutedCommand Command { get; }
    }
}
