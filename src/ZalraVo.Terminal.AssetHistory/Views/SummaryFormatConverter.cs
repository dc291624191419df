/*
 * A markup extension that also serves as a multi-value converter for group summary text. It
 * expects the raw value text, the group summary data and a composite format string. It formats the
 * field's summary label as {0} and the value as {1}. It returns an empty string when fewer than
 * three values arrive or any of them is missing.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using StringsResources;

namespace ZalraVo.Terminal.AssetHistory.Views
{
    public class SummaryFormatConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Returning itself lets XAML use the extension inline as the converter without declaring a
        /// resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 3)
                return string.Empty;

            string val = values[0] as string;
            GridGroupSummaryData groupPrefix = values[1] as GridGroupSummaryData;
            string format = values[2] as string;

            if (val != null && groupPrefix != null && !string.IsNullOrEmpty(format))
            {
                var prefix = string.Empty;
                // The field-to-label mapping matches the one in CollectionConverterDecorator, and
                // unknown fields get an empty prefix.
                switch (groupPrefix.SummaryItem?.FieldName)
                {
                    case "TotalDeposit":
                        prefix = Strings.depositSum;
                        break;

                    case "TotalWithdrawal":
                        prefix = Strings.withdrawalSum;
                        break;

                    case "TotalBought":
                        prefix = Strings.boughtSum;
                        break;

                    case "TotalSold":
                        prefix = Strings.soldSum;
                        break;

                    case "TotalCommission":
                        prefix = Strings.commissionSum;
                        break;

                    case "TotalRebate":
                        prefix = Strings.rebateSum;
                        break;

                    case "Delta":
                        prefix = Strings.deltaSum;
                        break;
                }

                // Example: format "{0}: {1}" with TotalSold and "3" gives soldSum followed by ":
                // 3".
                return string.Format(format, prefix, val);
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Conversion is one-way, so nothing is written back.
            return null;
        }
    }
}
