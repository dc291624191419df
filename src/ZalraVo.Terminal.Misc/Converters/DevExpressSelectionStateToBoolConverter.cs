/*
 * Reports whether a DevExpress grid selection state counts as selected, for one-way bindings, and
 * serves a single shared instance through ProvideValue.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace ZalraVo.Terminal.Misc.Converters
{
    public class DevExpressSelectionStateToBoolConverter : MarkupExtension, IValueConverter
    {
        #region Private Data
        private static DevExpressSelectionStateToBoolConverter _converter;
        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DevExpress.Xpf.Grid.SelectionState)
            {
                var state = (DevExpress.Xpf.Grid.SelectionState)value;
                // Focused, Selected and FocusedAndSelected all count as true, so a focused but
                // unselected row is still treated as selected.
                if (state == DevExpress.Xpf.Grid.SelectionState.Focused ||
                    state == DevExpress.Xpf.Grid.SelectionState.Selected ||
                    state == DevExpress.Xpf.Grid.SelectionState.FocusedAndSelected)
                {
                    return true;
                }
            }
            // Any other state, and any null or non-SelectionState value, yields false rather than
            // an error.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The instance is created lazily on first use and then reused for every markup
            // reference.
            if (_converter == null)
                _converter = new DevExpressSelectionStateToBoolConverter();
            return _converter;
        }
    }
}
