/*
 * Builds the view model for the text properties dialog: the text template goes to the base class,
 * Title reads the text heading from Strings, and the constructor fills Tabs from that same shape.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditTextViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeTextProperties;

        #endregion

        public EditTextViewModel(TextTemplate shape): base(shape)
        {
            // CommonTextTabViewModel is shared with the label editor, while
            // ParametersTextTabViewModel is used only for text shapes.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonTextTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersTextTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
