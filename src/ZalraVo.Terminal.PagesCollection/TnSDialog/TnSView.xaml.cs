using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog
{
    /// <summary>
    /// The time and sales pane of one symbol: the trades its view model collects, newest first.
    /// </summary>
    public partial class TnSView : UserControl
    {
        private ScrollViewer _gridScrollViewer;

        public TnSView(IController controller, string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty, GetHistoryBySymbolCallBackHandler getHistoryBySymbolCallBack)
        {
            InitializeComponent();
            ViewModel = new TnSViewModel(controller, uniqueSymbolName, displaySymbolName, isDisplayNameEmpty, getHistoryBySymbolCallBack);
            DataContext = ViewModel;
        }

        public TnSViewModel ViewModel { get; private set; }

        public string UniqueSymbolName => ViewModel.UniqueSymbolName;

        public string DisplaySymbolName => ViewModel.DisplaySymbolName;

        public void ChangeSymbol(string uniqueSymbolName)
        {
            ViewModel.ChangeSymbol(uniqueSymbolName);
        }

        public void UnsubscribeEvents()
        {
            ViewModel.UnsubscribeEvents();
        }

        /// <summary>
        /// The grid scrolls with the scroll bar beside it (gridScroller), which keeps its fixed
        /// width when the pane floats; the two follow each other.
        /// </summary>
        private void TnsGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            _gridScrollViewer = e.OriginalSource as ScrollViewer ?? _gridScrollViewer;
            gridScroller.Maximum = e.ExtentHeight - e.ViewportHeight;
            gridScroller.ViewportSize = e.ViewportHeight;
            gridScroller.Value = e.VerticalOffset;
        }

        private void GridScroller_OnScroll(object sender, ScrollEventArgs e)
        {
            _gridScrollViewer?.ScrollToVerticalOffset(e.NewValue);
        }
    }
}
