/*
 * Base for shape dialog tabs; holds an IProperties model that the tab view models here cast to
 * their own interface.
 */
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;


namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public abstract class TabContentViewModel : ViewModelBase<IProperties>
    {
        public TabContentViewModel(IProperties model) : base(model)
        {
        }
    }
}
