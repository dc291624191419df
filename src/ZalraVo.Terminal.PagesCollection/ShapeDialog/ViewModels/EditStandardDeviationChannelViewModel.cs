/*
 * Builds the view model for the standard deviation channel properties dialog. A
 * StandardDeviationTemplate goes to the base class, Title reads the channel heading from Strings,
 * and the constructor fills Tabs with three tab view models built from that same shape.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditStandardDeviationChannelViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeStandardDeviationChannelProperties;

        #endregion

        public EditStandardDeviationChannelViewModel(StandardDeviationTemplate shape): base(shape)
        {
            // Like the Gann editors, this uses the common line tab and has no Fibonacci levels
            // tab; ParametersStandardDeviationChannelTabViewModel appears only here.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonLineTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersStandardDeviationChannelTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
