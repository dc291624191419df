/*
 * Builds the view model for the Gann fan properties dialog: the fan template goes to the base
 * class, Title reads the Gann fan heading from Strings, and the constructor fills Tabs from that
 * same shape.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditGannFanViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeGannFanProperties;

        #endregion

        public EditGannFanViewModel(GannFanTemplate shape): base(shape)
        {
            // Three tabs with no Fibonacci levels page; ParametersGannTabViewModel is shared with
            // the Gann grid and Gann line editors.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonLineTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersGannTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
