/*
 * Builds the view model for the Fibonacci retracement properties dialog. The retracement template
 * is passed to the base class, Title reads its heading from Strings, and the constructor sets Tabs
 * to four tab view models built from that one shape argument.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditFibonacciRetracementViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeFibonacciRetracementProperties;

        #endregion

        public EditFibonacciRetracementViewModel(FibonacciRetracementTemplate shape): base(shape)
        {
            // The parameters tab is ParametersTrendLineTabViewModel; among these editors only the
            // retracement uses it, and the order is common, levels, parameters, visualization.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonLineTabViewModel(shape)),
                new TabItemViewModel(Strings.fiboLevelsTabTitle, new FiboLevelsTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersTrendLineTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
