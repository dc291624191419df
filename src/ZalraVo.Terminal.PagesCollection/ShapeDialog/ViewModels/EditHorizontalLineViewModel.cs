/*
 * Sets up the properties dialog for a horizontal line template. It gets a localized title and a
 * fixed tab list, and all three tab view models receive the one template passed in.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class EditHorizontalLineViewModel : EditShapeViewModel
    {
        /// <summary>
        /// Computed on each access from LocalizeDictionary.Instance.Culture rather than stored.
        /// </summary>
        public override string Title => LocalizeDictionary.GetLocalizedString("Strings", "shapeHorizontalLineProperties", LocalizeDictionary.Instance.Culture);

        public EditHorizontalLineViewModel(HorizontalLineTemplate shape) : base(shape)
        {
            // Assigned after the base constructor has run, so it replaces any tab list the base
            // set. The order is common, parameters, visualization.
            Tabs = new ObservableCollection<TabItemViewModel>()
            {
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "commonTabTitle", (CultureInfo)null), new CommonLineTabViewModel(shape)),
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "parametersTabTitle", (CultureInfo)null),new ParametersHorizontalLineTabViewModel(shape)),
                new TabItemViewModel(LocalizeDictionary.GetLocalizedString("Strings", "visualization", (CultureInfo)null), new VisualizationTabViewModel(shape))
            };
        }
    }
}
