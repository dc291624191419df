/*
 * Wraps a dock ContentPane for display and splits its header text into a symbol name and a content
 * type at the first ", ".
 */
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.WindowsManager.ViewModels
{
    public class DocumentContentViewModel : ViewModelBase<ContentPane>
    {
        private int _paneOrder;

        public DocumentContentViewModel(ContentPane model)
            : base(model)
        {
            if (model.Header != null)
            {
                var splitter = ", ";
                var str = model.Header.ToString();
                // For a header such as "EURUSD, Chart", this gives SymbolName "EURUSD" and
                // ContentType "Chart". A header without the separator, or a null header, leaves
                // both properties null.
                var separatorIndex = str.IndexOf(splitter, System.StringComparison.OrdinalIgnoreCase);

                if (separatorIndex >= 0)
                {
                    SymbolName = str.Substring(0, separatorIndex);
                    ContentType = str.Substring(separatorIndex + splitter.Length);
                }
            }
        }

        public int PaneOrder
        {
            get => _paneOrder;
            set
            {
                // Change notification is raised only when the value actually differs.
                if (_paneOrder == value)
                    return;

                _paneOrder = value;
                RaisePropertyChanged(nameof(PaneOrder));
            }
        }

        public string Title => Model.Header?.ToString() ?? string.Empty;
        public string SymbolName { get; private set; }
        public string ContentType { get; private set; }
    }
}
