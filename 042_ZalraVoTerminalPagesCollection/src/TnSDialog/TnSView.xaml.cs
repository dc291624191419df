using System.Windows.Controls;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog
{
    /// <summary>
    /// The time and sales pane of one symbol: the trades its view model collects, newest first.
    /// </summary>
    public partial class TnSView : UserControl
    {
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
    }
}
