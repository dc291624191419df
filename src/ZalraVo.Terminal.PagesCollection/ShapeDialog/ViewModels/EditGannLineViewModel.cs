/*
 * Builds the view model for the Gann line properties dialog: the line template goes to the base
 * class, Title reads the Gann line heading from Strings, and the constructor fills Tabs from that
 * same shape.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditGannLineViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeGannLineProperties;

        #endregion

        public EditGannLineViewModel(GannLineTemplate shape): base(shape)
        {
            // Common line settings, then ParametersGannTabViewModel (shared with the other Gann
            // editors), then visualization, each built from the Gann line template.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonLineTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersGannTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
