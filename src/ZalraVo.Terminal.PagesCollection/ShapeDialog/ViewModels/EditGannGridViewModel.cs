/*
 * Builds the view model for the Gann grid properties dialog: the grid template goes to the base
 * class, Title reads the Gann grid heading from Strings, and the constructor fills Tabs from that
 * same shape.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditGannGridViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeGannGridProperties;

        #endregion

        public EditGannGridViewModel(GannGridTemplate shape): base(shape)
        {
            // Same three tab types as the Gann fan and Gann line editors, so only Title and the
            // template type tell these three dialogs apart.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonLineTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersGannTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
