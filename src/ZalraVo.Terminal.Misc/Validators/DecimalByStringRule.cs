using System.Globalization;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Misc.Validators
{
    /// <summary>
    /// Checks a volume typed as text: a number, within the minimum and maximum and a whole number
    /// of steps. The error text is localized; it is null when the value passes.
    /// </summary>
    public static class DecimalByStringRule
    {
        /// <summary>
        /// Either '.' or ',' may separate the decimals, so "0,5" and "0.5" both read as 0.5.
        /// </summary>
        public static bool GetDecimalByString(string value, decimal minValue, decimal maxValue, decimal step, out decimal result, out string error)
        {
            if (string.IsNullOrWhiteSpace(value) ||
                !decimal.TryParse(value.Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                result = default;
                error = LocalizeDictionary.GetLocalizedString("Strings", "inputStringIncorrect");
                return false;
            }

            return CheckMinMaxAndTradeStep(minValue, maxValue, step, result, out error);
        }

        /// <summary>
        /// A step of zero or less is not checked.
        /// </summary>
        public static bool CheckMinMaxAndTradeStep(decimal minValue, decimal maxValue, decimal step, decimal value, out string error)
        {
            error = null;
            var volumeName = LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.VolumeStringKey);
            if (value < minValue)
                error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMustBeGreaterThanOrEqualTo"), volumeName, minValue.ToString(CultureInfo.InvariantCulture));
            else if (value > maxValue)
                error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMustBeLessThanOrEqualTo"), volumeName, maxValue.ToString(CultureInfo.InvariantCulture));
            else if (step > 0 && value % step != 0)
                error = LocalizeDictionary.GetLocalizedString("Strings", "incorrectTradeStep");

            return error == null;
        }
    }
}
