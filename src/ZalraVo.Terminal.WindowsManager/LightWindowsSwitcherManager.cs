/*
 * Shows a pane-switching popup centred over the owner when a hotkey is pressed while its modifier
 * is held, and hides it on release or on any key the popup does not handle. Two key handlers on
 * the owner decide whether to show the popup, pass a key to it, or hide it.
 * ShowLightWindowsSwitcher first drops any existing popup and then creates a new one. When the
 * popup closes, the pane behind the entry it had current is activated.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.WindowsManager.Extensions;
using ZalraVo.Terminal.WindowsManager.Views;

namespace ZalraVo.Terminal.WindowsManager
{
    public class LightWindowsSwitcherManager
    {
        private readonly FrameworkElement _owner;
        private readonly XamDockManager _manager;
        private LightWindowsSwitcherWindow _lightWindowsSwitcherWindow;

        public LightWindowsSwitcherManager(FrameworkElement owner, XamDockManager manager)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            if (manager == null)
                throw new ArgumentNullException("manager");

            this._owner = owner;
            this._manager = manager;

            // Passing true registers the handlers even for events a child element has already
            // marked handled, so the switcher still sees its keys.
            owner.AddHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnKeyDown), true);
            owner.AddHandler(UIElement.PreviewKeyUpEvent, new KeyEventHandler(OnKeyUp), true);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // While the modifier is held, the hotkey either cycles an open popup or opens a new
            // one. Any key the popup reports as handled keeps it open, and any other key closes
            // it.
            if (LightWindowsSwitcherWindow.HotKeyModifierDown())
            {
                if (e.Key == LightWindowsSwitcherWindow.HotKey)
                {
                    if (_lightWindowsSwitcherWindow != null && _lightWindowsSwitcherWindow.IsVisible)
                        _lightWindowsSwitcherWindow.HandleKey(e.Key);
                    else if (_lightWindowsSwitcherWindow == null || !_lightWindowsSwitcherWindow.IsVisible)
                        ShowLightWindowsSwitcher();
                }

                if (LightWindowsSwitcherWindow.IsKeyHandled(e.Key))
                    return;

                if (_lightWindowsSwitcherWindow != null && _lightWindowsSwitcherWindow.IsVisible)
                    HideLightWindowsSwitcher();
            }
            else
            {
                if (_lightWindowsSwitcherWindow != null && _lightWindowsSwitcherWindow.IsVisible)
                    HideLightWindowsSwitcher();
            }
        }

        /// <summary>
        /// Releasing a key closes the popup unless the modifier is still down and the key is one
        /// the popup handles. Releasing the modifier itself therefore closes it.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (LightWindowsSwitcherWindow.HotKeyModifierDown() && LightWindowsSwitcherWindow.IsKeyHandled(e.Key))
                return;

            if (_lightWindowsSwitcherWindow != null && _lightWindowsSwitcherWindow.IsVisible)
                HideLightWindowsSwitcher();
        }

        private void ShowLightWindowsSwitcher()
        {
            // Hiding first sets the field to null, so the check below always builds a fresh popup
            // instead of reusing the old one.
            HideLightWindowsSwitcher();

            var paneCollection = _manager.GetContentPanes();
            var filteredPaneCollection = paneCollection?.Where(x => x.Content is IToolBarControl);

            // Where is lazy, and Count() runs the filter. The popup only appears when more than
            // one pane has IToolBarControl content. With exactly one such pane, nothing is shown.
            if (filteredPaneCollection != null && filteredPaneCollection.Count() > 1)
            {
                if (_lightWindowsSwitcherWindow == null)
                {
                    _lightWindowsSwitcherWindow = new LightWindowsSwitcherWindow(_manager)
                    {
                        Owner = Window.GetWindow(_owner),
                    };
                }

                var position = _owner.PointToScreenDPI(default);

                _lightWindowsSwitcherWindow.HorizontalAlignment = HorizontalAlignment.Center;
                _lightWindowsSwitcherWindow.VerticalAlignment = VerticalAlignment.Center;
                // This centres the popup on the owner and clamps it at 0. For example, an owner at
                // X 100 that is 800 wide and a popup 300 wide give 100 + 400 - 150 = 350.
                _lightWindowsSwitcherWindow.Left = Math.Max(0, position.X + (_owner.ActualWidth / 2) - (_lightWindowsSwitcherWindow.Width / 2));
                _lightWindowsSwitcherWindow.Top = Math.Max(0, position.Y + (_owner.ActualHeight / 2) - (_lightWindowsSwitcherWindow.Height / 2));
                // The popup opens without being activated, so focus stays with the owner window
                // and its preview key handlers keep receiving keystrokes.
                _lightWindowsSwitcherWindow.ShowActivated = false;
                _lightWindowsSwitcherWindow.Closed += LightWindowsSwitcherWindowClosed;
                _lightWindowsSwitcherWindow.Show();
            }
        }

        private void LightWindowsSwitcherWindowClosed(object sender, EventArgs e)
        {
            _lightWindowsSwitcherWindow.CurrentWindow?.Model.Activate();
        }

        private void HideLightWindowsSwitcher()
        {
            if (_lightWindowsSwitcherWindow != null)
            {
                // Close raises Closed before the field is cleared on the next line, so
                // LightWindowsSwitcherWindowClosed can still read CurrentWindow. Reversing these
                // two steps would make that handler dereference null.
                _lightWindowsSwitcherWindow.Close();
                _lightWindowsSwitcherWindow = null;
            }
        }
    }
}
