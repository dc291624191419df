/*
 * Builds the edit dialog model for an Andrews pitchfork template: a localized title plus three
 * tabs, common line settings, triangle-style parameters and visualization, each constructed over
 * the same template instance passed to the constructor.
 */
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditAndrewsPitchforkViewModel : EditShapeViewModel
    {
        public override string Title => WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "shapeAndrewsPitchforkProperties", WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture);

        public EditAndrewsPitchforkViewModel(AndrewsPitchforkTemplate shape) : base(shape)
        {
            // Replaces the empty list the base constructor created, so Tabs is assigned a second
            // time after base(shape) has run; the collection order is Common, Parameters,
            // Visualization.
            Tabs = new System.Collections.ObjectModel.ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "commonTabTitle"), new CommonLineTabViewModel(shape)),
                new TabItemViewModel(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "parametersTabTitle"), new ParametersTriangleTabViewModel(shape)),
                new TabItemViewModel(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "visualization"), new VisualizationTabViewModel(shape))
            };
        }
    }
}
