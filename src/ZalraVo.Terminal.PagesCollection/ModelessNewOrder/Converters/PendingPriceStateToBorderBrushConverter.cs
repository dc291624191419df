/*
 * Chooses a border brush from a PendingPriceState for WPF bindings: red when the price is invalid,
 * gold when it equals the current bid or ask, and transparent for every other state. The brushes
 * are the shared static ones on NegativeValueToRedBrushConverter, and the converter works one way
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using ZalraVo.Terminal.DataModel.Components.Validation;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Misc.Converters;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Converters
{
    [ValueConversion(typeof(PendingPriceState), typeof(SolidColorBrush))]
    public class PendingPriceStateToBorderBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast yields null for null or for a value of another type, so such input falls
            // through to the transparent brush.
            PendingPriceState? val = value as PendingPriceState?;

            if (val != null)
            {
                if (val == PendingPriceState.Invalid)
                    return NegativeValueToRedBrushConverter.RedBrush;

                if (val == PendingPriceState.EqualsToBidPrice ||  val == PendingPriceState.EqualsToAskPrice)
                    return NegativeValueToRedBrushConverter.GoldBrush;
            }
            // This covers null, unexpected types and every state other than Invalid,
            // EqualsToBidPrice and EqualsToAskPrice.
            return NegativeValueToRedBrushConverter.TransparentBrush; 
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
