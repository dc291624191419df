/*
 * Builds the view model for the rectangle properties dialog. The rectangle template goes to the
 * base class, Title reads the rectangle heading from Strings, and the constructor fills Tabs with
 * three tab view models given that same shape argument.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditRectangleViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeRectangleProperties;

        #endregion

        public EditRectangleViewModel(RectangleTemplate shape): base(shape)
        {
            // CommonShapeTabViewModel matches the ellipse and triangle editors;
            // ParametersRectangleTabViewModel is also used by the Fibonacci fan and time zones
            // editors.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonShapeTabViewModel(shape)),                
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersRectangleTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
