/*
 * Picks a WPF data template for property rows: String rows get CommonTemplate, and every other
 * PropertyRowType value gets UrlTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class PropertyValueTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CommonTemplate { get; set; }
        public DataTemplate UrlTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is PropertyRow tRow)
            {
                switch (tRow.PropertyType)
                {
                    case PropertyRowType.String: return CommonTemplate;
                    default: return UrlTemplate;
                }
            }

            // Items that are not a PropertyRow fall back to the base selector's choice.
            return base.SelectTemplate(item, container);
        }
    }
}
