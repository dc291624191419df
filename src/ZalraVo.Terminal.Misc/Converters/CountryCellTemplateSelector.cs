/*
 * Chooses a cell template with or without country flags from the global ShowCountryFlags setting,
 * ignoring the item and the container.
 */
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;


namespace ZalraVo.Terminal.Misc.Converters
{
    public class CountryCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CellTemplateWithFlags { get; set; }
        
        public DataTemplate CellTemplateWithoutFlags { get; set; }        
         
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The setting is read on each call, so templates chosen later follow the current
            // configuration.
            if (!Config.Instance.MiscellaneousConfig.ShowCountryFlags)
                return CellTemplateWithoutFlags;
            else 
            return CellTemplateWithFlags;
        }
    }
}
