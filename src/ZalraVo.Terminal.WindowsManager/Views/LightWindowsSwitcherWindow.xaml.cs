using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.WindowsManager.ViewModels;

namespace ZalraVo.Terminal.WindowsManager.Views
{
    /// <summary>
    /// Lists the chart panes of a dock manager while Ctrl is held; each Tab moves to the next pane
    /// (Shift+Tab to the previous one), starting from the pane after the active one.
    /// </summary>
    public partial class LightWindowsSwitcherWindow : Window
    {
        public static Key HotKey => Key.Tab;

        public static bool HotKeyModifierDown()
        {
            return Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
        }

        /// <summary>
        /// The hotkey and the modifiers that go with it keep the switcher open.
        /// </summary>
        public static bool IsKeyHandled(Key key)
        {
            return key == HotKey
                || key == Key.LeftCtrl || key == Key.RightCtrl
                || key == Key.LeftShift || key == Key.RightShift;
        }

        public LightWindowsSwitcherWindow(XamDockManager manager)
        {
            InitializeComponent();

            var panes = manager.GetContentPanes().Where(x => x.Content is IToolBarControl).ToList();
            windowsListBox.ItemsSource = panes.Select((x, i) => new DocumentContentViewModel(x) { PaneOrder = i + 1 }).ToList();

            var activeIndex = panes.IndexOf(manager.ActivePane as ContentPane);
            windowsListBox.SelectedIndex = panes.Count == 0 ? -1 : (activeIndex + 1) % panes.Count;
        }

        public DocumentContentViewModel CurrentWindow => windowsListBox.SelectedItem as DocumentContentViewModel;

        public void HandleKey(Key key)
        {
            if (key != HotKey || windowsListBox.Items.Count == 0)
                return;

            var step = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? -1 : 1;
            var count = windowsListBox.Items.Count;
            windowsListBox.SelectedIndex = (windowsListBox.SelectedIndex + step + count) % count;
            windowsListBox.ScrollIntoView(windowsListBox.SelectedItem);
        }
    }
}
