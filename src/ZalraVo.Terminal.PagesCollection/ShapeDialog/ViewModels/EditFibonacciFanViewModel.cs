/*
 * Builds the view model for the Fibonacci fan properties dialog. The fan template goes to the base
 * class, Title reads the fan heading from Strings, and the constructor fills Tabs with four tab
 * view models that are each handed the same shape argument.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditFibonacciFanViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeFibonacciFanProperties;

        #endregion

        public EditFibonacciFanViewModel(FibonacciFanTemplate shape): base(shape)
        {
            // The parameters tab reuses ParametersRectangleTabViewModel, which the rectangle and
            // Fibonacci time zones editors also put in their Tabs.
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
