using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Misc.Extensions;

namespace ZalraVo.Terminal.WindowsManager.ViewModels
{
    /// <summary>
    /// The windows of the charts' dock manager (charts, depth of market, time and sales), in layout
    /// order.
    /// </summary>
    public class WindowsManagerViewModel : WindowsManagerViewModelBase<DocumentContentViewModel>
    {
        private readonly XamDockManager _manager;

        public WindowsManagerViewModel(XamDockManager manager)
        {
            _manager = manager;
            Refresh();
        }

        /// <summary>
        /// Set by the creator: docks the floating chart windows back to where they were attached.
        /// </summary>
        public DelegateCommand RestoreAttachedWindowsCommand { get; set; }

        protected override IEnumerable<DocumentContentViewModel> GetWindows()
        {
            return _manager.GetContentPanes()
                .Select((x, i) => new DocumentContentViewModel(x) { PaneOrder = i + 1 });
        }

        protected override void Activate(DocumentContentViewModel item)
        {
            item.Model.Activate();
        }

        protected override void Close(DocumentContentViewModel item)
        {
            item.Model.ExecuteCommand(ContentPaneCommands.Close);
        }
    }
}
