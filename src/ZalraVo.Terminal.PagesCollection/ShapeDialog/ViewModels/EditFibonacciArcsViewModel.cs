/*
 * Builds the view model for the Fibonacci arcs properties dialog. The template goes to the base
 * class, Title reads the arcs heading from Strings, and the constructor fills Tabs with four tab
 * view models, each built from that same shape argument.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditFibonacciArcsViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeFibonacciArcsProperties;

        #endregion

        public EditFibonacciArcsViewModel(FibonacciArcsTemplate shape): base(shape)
        {
            // Tabs holds them in this order: common line settings, Fibonacci levels, arc
            // parameters, visualization; ParametersArcsTabViewModel is used by no other editor in
            // these files.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonLineTabViewModel(shape)),
                new TabItemViewModel(Strings.fiboLevelsTabTitle, new FiboLevelsTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersArcsTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
