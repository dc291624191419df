using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Misc.Extensions;

namespace ZalraVo.Terminal.WindowsManager.ViewModels
{
    /// <summary>
    /// The tool panes of the main dock manager and the separate windows (news readers). Rows are
    /// DocumentContentViewModel for panes and the Window itself for windows; both show a Title.
    /// </summary>
    public class OtherWindowsManagerViewModel : WindowsManagerViewModelBase<object>
    {
        private readonly XamDockManager _manager;
        private readonly List<Window> _windows;

        public OtherWindowsManagerViewModel(XamDockManager manager, List<Window> windows)
        {
            _manager = manager;
            // A given list is shared, and Close removes from it. A null list is replaced by an
            // empty one owned here.
            _windows = windows ?? new List<Window>();
            Refresh();
        }

        protected override IEnumerable<object> GetWindows()
        {
            // Hidden panes are skipped before numbering, so PaneOrder counts visible panes from 1
            // in the manager's order.
            var panes = _manager.GetContentPanes()
                .Where(x => x.Visibility == Visibility.Visible)
                .Select((x, i) => (object)new DocumentContentViewModel(x) { PaneOrder = i + 1 });

            // Windows that are not loaded are left out of the rows.
            return panes.Concat(_windows.Where(x => x.IsLoaded));
        }

        protected override void Activate(object item)
        {
            if (item is DocumentContentViewModel pane)
                pane.Model.Activate();
            else if (item is Window window)
                window.Activate();
        }

        protected override void Close(object item)
        {
            if (item is DocumentContentViewModel pane)
                pane.Model.ExecuteCommand(ContentPaneCommands.Close);
            else if (item is Window window)
            {
                window.Close();
                // Also removed from the shared list so a closed window is not listed again.
                _windows.Remove(window);
            }
        }
    }
}
