/*
 * Builds the view model for the text label properties dialog: the label template goes to the base
 * class, Title reads the text label heading from Strings, and the constructor fills Tabs from that
 * same shape.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditLabelViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeTextLabelProperties;

        #endregion

        public EditLabelViewModel(LabelTemplate shape): base(shape)
        {
            // The common tab is CommonTextTabViewModel, as in the text editor, while
            // ParametersLabelTabViewModel is used only here.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonTextTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersLabelTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
