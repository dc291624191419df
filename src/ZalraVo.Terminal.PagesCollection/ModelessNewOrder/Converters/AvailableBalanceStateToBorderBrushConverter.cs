/*
 * Chooses a border brush from an AvailableBalanceState for WPF bindings: red when there is not
 * enough money, gold when the balance equals the locked amount, and transparent otherwise. All
 * brushes are the shared static ones on NegativeValueToRedBrushConverter, and only one-way
 * conversion is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using ZalraVo.Terminal.Misc.Converters;
using ZalraVo.Terminal.PagesCollection.Shared;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Converters
{
    [ValueConversion(typeof(AvailableBalanceState), typeof(SolidColorBrush))]
    public class AvailableBalanceStateToBorderBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The "as" cast gives null for a null value or for anything that is not a boxed
            // AvailableBalanceState, such as a plain int.
            AvailableBalanceState? val = value as AvailableBalanceState?;

            if (val != null)
            {
                if (val == AvailableBalanceState.NotEnoughMoney)
                    return NegativeValueToRedBrushConverter.RedBrush;

                if (val == AvailableBalanceState.EqualsToLockedAmount)
                    return NegativeValueToRedBrushConverter.GoldBrush;

                if (val == AvailableBalanceState.Ok)
                    return NegativeValueToRedBrushConverter.TransparentBrush;
            }
            // Null input, non-enum input and any state not listed above all end here, so they look
            // the same as Ok.
            return NegativeValueToRedBrushConverter.TransparentBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            // A TwoWay binding that writes back through this converter would throw here.
            throw new NotImplementedException();
        }
    }
}
