/*
 * Code-behind for a WPF user control that opens clicked hyperlinks through the shell and scrolls
 * its ScrollViewer directly from mouse-wheel input.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace ZalraVo.Terminal.SymbolProperties
{
    public partial class CryptoCurrencyPropertiesControl : UserControl
    {
        public CryptoCurrencyPropertiesControl()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                if (e.Uri != null)
                {
                    // UseShellExecute lets the operating system open the address with its
                    // associated handler rather than treating it as an executable path.
                    Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                }
                // Marking the event handled stops the Hyperlink's own navigation; launch failures
                // are silently ignored.
                e.Handled = true;
            }
            catch { }
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var scrollViewer = (ScrollViewer)sender;
                // A positive Delta means the wheel was rolled away from the user, so subtracting
                // it scrolls up; one 120-unit notch moves 120 units.
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                e.Handled = true;
            }
            catch { }
        }
    }
}
