/*
 * Builds the edit dialog model for a price label template, with a localized title and three tabs
 * over the same template: the common tab is the symbol variant (name, description, color, size)
 * rather than a line one, next to price-label parameters and visualization.
 */
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditPriceLabelViewModel : EditShapeViewModel
    {
        public override string Title => LocalizeDictionary.GetLocalizedString("Strings", "shapePriceLabel", LocalizeDictionary.Instance.Culture);

        public EditPriceLabelViewModel(PriceLabelTemplate shape) : base(shape)
        {
            // Assigned after the base constructor's empty list, replacing it with the three filled
            // tabs.
            Tabs = new System.Collections.ObjectModel.ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "commonTabTitle"), new CommonSymbolTabViewModel(shape)),
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "parametersTabTitle"), new ParametersPriceLabelTabViewModel(shape)),
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "visualization"), new VisualizationTabViewModel(shape))
            };
        }
    }
}
