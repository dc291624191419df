// Stand-in for Infragistics WPF, which no registry serves: a floating tool window that keeps its position and window state; MinimizeCommand minimizes it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.Controls
{
    public enum ToolWindowStartupLocation
    {
        CenterOwner,
        CenterOwnerScreen,
    }

    public class ToolWindow : ContentControl
    {
        public static readonly RoutedCommand MinimizeCommand = new RoutedCommand("Minimize", typeof(ToolWindow));

        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.Register("Left", typeof(double), typeof(ToolWindow), new FrameworkPropertyMetadata(0d));

        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register("Top", typeof(double), typeof(ToolWindow), new FrameworkPropertyMetadata(0d));

        public static readonly DependencyProperty WindowStateProperty =
            DependencyProperty.Register("WindowState", typeof(WindowState), typeof(ToolWindow), new FrameworkPropertyMetadata(WindowState.Normal));

        static ToolWindow()
        {
            CommandManager.RegisterClassCommandBinding(typeof(ToolWindow),
                new CommandBinding(MinimizeCommand, (s, e) => ((ToolWindow)s).WindowState = WindowState.Minimized));
        }

        public double Left
        {
            get { return (double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        public double Top
        {
            get { return (double)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        public WindowState WindowState
        {
            get { return (WindowState)GetValue(WindowStateProperty); }
            set { SetValue(WindowStateProperty, value); }
        }

        public ToolWindowStartupLocation WindowStartupLocation { get; set; }

        public bool UseOSNonClientArea { get; set; } = true;

        public bool Activate()
        {
            if (WindowState == WindowState.Minimized)
                WindowState = WindowState.Normal;
            return Focus();
        }
    }
}
