/*
 * Builds the edit dialog model for a symbol template, with a title looked up under its own
 * resource key in the current culture and three tabs, common symbol settings, symbol parameters
 * and visualization, each constructed over the same template instance.
 */
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditSymbolViewModel : EditShapeViewModel
    {
        public override string Title => LocalizeDictionary.GetLocalizedString("Strings", "shapeArrowProperties", LocalizeDictionary.Instance.Culture);

        public EditSymbolViewModel(SymbolTemplate shape) : base(shape)
        {
            // Replaces the empty tab list created by the base constructor.
            Tabs = new System.Collections.ObjectModel.ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "commonTabTitle"), new CommonSymbolTabViewModel(shape)),
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "parametersTabTitle"), new ParametersSymbolTabViewModel(shape)),
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "visualization"), new VisualizationTabViewModel(shape))
            };
        }
    }
}
