/*
 * A tab control that swallows Ctrl+Tab in the preview phase and Home and End in the bubbling
 * phase, so the base tab control's key handling never sees them.
 */
using Infragistics.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public class XamTabControlEx : XamTabControl
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Matches whenever Ctrl is among the held modifiers, so Ctrl+Shift+Tab is swallowed
            // too. Handling it in preview also keeps it out of the bubbling KeyDown.
            if (e.Key == Key.Tab && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Marked handled without calling the base.
            if (e.Key == Key.Home || e.Key == Key.End)
            {
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

    }
}
