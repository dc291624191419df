/*
 * Builds the view model for the ellipse properties dialog. The base class receives the ellipse
 * template, Title reads the ellipse heading from Strings, and the constructor fills Tabs with
 * three tab view models that are each given the same shape argument.
 */
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Strings = StringsResources.Strings;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditEllipseViewModel: EditShapeViewModel
    {
        #region Properties

        public override string Title => Strings.shapeEllipseProperties;

        #endregion

        public EditEllipseViewModel(EllipseTemplate shape): base(shape)
        {
            // Tabs is assigned only after base(shape) has returned, so code in the base
            // constructor runs before these tabs exist; CommonShapeTabViewModel is also used for
            // the rectangle and triangle.
            Tabs = new ObservableCollection<TabItemViewModel>
            {
                new TabItemViewModel(Strings.commonTabTitle, new CommonShapeTabViewModel(shape)),
                new TabItemViewModel(Strings.parametersTabTitle, new ParametersEllipseTabViewModel(shape)),
                new TabItemViewModel(Strings.visualization, new VisualizationTabViewModel(shape))
            };
        }
    }
}
