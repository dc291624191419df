// Stand-in for Infragistics WPF, which no registry serves: a floating tool window, a WPF window of its own with its position, size (NaN: its content's) and window state; without the OS frame its template draws the frame and a drag on it moves the window; MinimizeCommand minimizes it.
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Windows.Controls
{
    public enum ToolWindowStartupLocation
    {
        CenterOwner,
        CenterOwnerScreen,
    }

    public class ToolWindow : Window
    {
        public static readonly RoutedCommand MinimizeCommand = new RoutedCommand("Minimize", typeof(ToolWindow));

        private ToolWindowStartupLocation _startupLocation;
        private bool _useOSNonClientArea = true;

        static ToolWindow()
        {
            CommandManager.RegisterClassCommandBinding(typeof(ToolWindow),
                new CommandBinding(MinimizeCommand, (s, e) => ((ToolWindow)s).WindowState = WindowState.Minimized));
        }

        // Takes effect when the window is first shown; until it is set, Left and Top place it.
        public new ToolWindowStartupLocation WindowStartupLocation
        {
            get { return _startupLocation; }
            set
            {
                _startupLocation = value;
                base.WindowStartupLocation = value == ToolWindowStartupLocation.CenterOwner
                    ? System.Windows.WindowStartupLocation.CenterOwner
                    : System.Windows.WindowStartupLocation.CenterScreen;
            }
        }

        public bool UseOSNonClientArea
        {
            get { return _useOSNonClientArea; }
            set
            {
                _useOSNonClientArea = value;
                WindowStyle = value ? WindowStyle.SingleBorderWindow : WindowStyle.None;
            }
        }

        public new bool Activate()
        {
            if (WindowState == WindowState.Minimized)
                WindowState = WindowState.Normal;
            return base.Activate();
        }

        // A Width or Height of NaN sizes the window to its content that way.
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == WidthProperty || e.Property == HeightProperty)
                SizeToContent = (double.IsNaN(Width) ? System.Windows.SizeToContent.Width : System.Windows.SizeToContent.Manual)
                    | (double.IsNaN(Height) ? System.Windows.SizeToContent.Height : System.Windows.SizeToContent.Manual);
        }

        // Without the OS frame, a drag on the frame the template draws (outside the content) moves the window.
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!e.Handled && !UseOSNonClientArea && e.OriginalSource is Visual source
                && !(Content is Visual content && (content == source || content.IsAncestorOf(source))))
                DragMove();
        }
    }
}
