/*
 * Pairs a tab's header text with its content view model. The setters only replace the fields and
 * raise no change notification.
 */
namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class TabItemViewModel
    {
        private string _tabHeader;
        private TabContentViewModel _tabContent;
        public string TabHeader
        {
            get => _tabHeader;
            set => _tabHeader = value;
        }
        public TabContentViewModel TabContent
        {
            get => _tabContent;
            set => _tabContent = value;
        }
        public TabItemViewModel(string header, TabContentViewModel content)
        {
            _tabHeader = header;
            _tabContent = content;
        }
    }
}
