/*
 * Builds the view model for the triangle properties dialog: the triangle template goes to the base
 * class, Title reads the triangle heading from Strings, and the constructor fills Tabs from that
 * same shape.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditTriangleViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeTriangleProperties;

        #endregion

        public EditTriangleViewModel(TriangleTemplate shape): base(shape)
        {
            // CommonShapeTabViewModel is shared with the ellipse and rectangle editors;
            // ParametersTriangleTabViewModel appears only here, placed second, before
            // visualization.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonShapeTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersTriangleTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
