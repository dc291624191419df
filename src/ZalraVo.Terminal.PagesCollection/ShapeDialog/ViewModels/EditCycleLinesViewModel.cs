/*
 * Builds the edit dialog model for a cycle lines template: the title is read from the "Strings"
 * resource in the current culture, and the tabs pair common line settings and rectangle-style
 * parameters with the visualization tab, all built over the same template.
 */
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditCycleLinesViewModel : EditShapeViewModel
    {
        public override string Title => LocalizeDictionary.GetLocalizedString("Strings", "shapeCycleLinesProperties", LocalizeDictionary.Instance.Culture);

        public EditCycleLinesViewModel(CycleLinesTemplate shape) : base(shape)
        {
            // Overwrites the empty collection set by the base constructor; tab captions use the
            // lookup overload without an explicit culture, unlike Title.
            Tabs = new System.Collections.ObjectModel.ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "commonTabTitle"), new CommonLineTabViewModel(shape)),
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "parametersTabTitle"), new ParametersRectangleTabViewModel(shape)),
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "visualization"), new VisualizationTabViewModel(shape))
            };
        }
    }
}
