/*
 * Builds the view model for the Fibonacci time zones properties dialog. The time zones template
 * goes to the base class, Title reads its heading from Strings, and the constructor fills Tabs
 * with four tab view models, each given the same shape argument.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditFibonacciTimeZonesViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeFibonacciTimeZonesProperties;

        #endregion

        public EditFibonacciTimeZonesViewModel(FibonacciTimeZonesTemplate shape): base(shape)
        {
            // Same four-tab layout as the Fibonacci fan editor, including
            // ParametersRectangleTabViewModel for the parameters page rather than a
            // time-zones-specific type.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonLineTabViewModel(shape)),
                new TabItemViewModel(Strings.fiboLevelsTabTitle, new FiboLevelsTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersRectangleTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
