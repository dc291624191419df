/*
 * Picks the WPF cell template from a PropertyViewModel's Type. Color, DateTime and SymbolName each
 * get their own template, and every other type gets CommonTemplate. Items that are not a
 * PropertyViewModel fall back to the base selector.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class CellValueTemplateSelector : DataTemplateSelector
    {
        #region Properties
        /// <summary>
        /// Templates left unset stay null, and null is then returned for their case.
        /// </summary>
        public DataTemplate CommonTemplate { get; set; }
        public DataTemplate ColorTemplate { get; set; }
        public DataTemplate DateTimeTemplate { get; set; }
        public DataTemplate SymbolNameTemplate { get; set; }
        #endregion

        #region Public methods
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var viewModel = item as PropertyViewModel;
            if (viewModel != null)
            {
                if (viewModel.Type == PropertyViewModel.PropType.Color)
                    return ColorTemplate;
                else if (viewModel.Type == PropertyViewModel.PropType.DateTime)
                    return DateTimeTemplate;
                else if (viewModel.Type == PropertyViewModel.PropType.SymbolName)
                    return SymbolNameTemplate;
                else
                    return CommonTemplate;
            }
            return base.SelectTemplate(item, container);
        }
        #endregion
    }
}
