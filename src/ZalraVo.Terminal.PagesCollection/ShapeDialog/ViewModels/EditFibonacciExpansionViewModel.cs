/*
 * Builds the view model for the Fibonacci expansion properties dialog. The expansion template is
 * passed to the base class, Title reads its heading from Strings, and the constructor sets Tabs to
 * four tab view models created from that same shape argument.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditFibonacciExpansionViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeFibonacciExpansionProperties;

        #endregion

        public EditFibonacciExpansionViewModel(FibonacciExpansionTemplate shape): base(shape)
        {
            // The parameters tab uses ParametersFibonacciChannelTabViewModel, the same type the
            // Fibonacci channel editor uses, so both shapes get the same kind of parameters page.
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
