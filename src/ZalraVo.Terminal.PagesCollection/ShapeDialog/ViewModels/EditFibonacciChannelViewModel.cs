/*
 * Builds the view model for the Fibonacci channel properties dialog. The base class receives the
 * channel template, Title reads the channel heading from Strings, and the constructor gives Tabs
 * four tab view models built from that one shape argument.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditFibonacciChannelViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeFibonacciChannelProperties;

        #endregion

        public EditFibonacciChannelViewModel(FibonacciChannelTemplate shape): base(shape)
        {
            // The levels tab comes between the common and parameters tabs;
            // ParametersFibonacciChannelTabViewModel is the same parameters type the Fibonacci
            // expansion editor puts in its Tabs.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonLineTabViewModel(shape)),
                new TabItemViewModel(Strings.fiboLevelsTabTitle, new FiboLevelsTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersFibonacciChannelTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
