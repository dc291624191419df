/*
 * One-way binding converter that yields true when a nullable DateTime is at or after the current
 * trading time, and false otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class DateTimeToBoolConverter : IValueConverter
    {
        #region  Public methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime?)
            {
                var dateTimeValue = (DateTime?)value;
                // A null value compares false under the lifted operator, so it yields false. The
                // current time uses the configured trade time kind.
                if (dateTimeValue >= TimeCommon.Now(Config.Instance.Trading.TradeTimeKind))
                    return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
