/*
 * Shortens volumes into compact display strings in invariant culture. Lot volumes are divided by
 * the lot size and then trimmed to about six significant digits. Quantity volumes of a thousand or
 * more are scaled to K, M or B with fewer decimals as the scaled value grows, and smaller
 * quantities use the same trimming as lots. NaN gives an empty string in both public methods.
 */
using System;
using System.Globalization;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class VolumeExtensions
    {
        private const string VolFormat = "F0";
        private const string VolMioLess10Format = "F2";
        private const string VolMioMoreThan10Format = "F1";

        /// <summary>
        /// Allows fewer decimals as the magnitude grows (5 below 10, down to 1 from 10000) and
        /// prints with G6, so 1234.5678 becomes 1234.57. From 100000 it rounds to whole units and
        /// prints with F0, which avoids the exponent form G6 produces at a million and above.
        /// Negative values fall into the last branch.
        /// </summary>
        private static string SpecialCutVolume(double d1)
        {
            double dResult;
            string strFormat;
            if (d1 >= 100000)
            {
                strFormat = VolFormat;
                dResult = Math.Round(d1, 0);
            }
            else if (d1 >= 10000)
            {
                strFormat = "G6";
                dResult = Math.Round(d1, 1);
            }
            else if (d1 >= 1000)
            {
                strFormat = "G6";
                dResult = Math.Round(d1, 2);
            }
            else if (d1 >= 100)
            {
                strFormat = "G6";
                dResult = Math.Round(d1, 3);
            }
            else if (d1 >= 10)
            {
                strFormat = "G6";
                dResult = Math.Round(d1, 4);
            }
            else
            {
                strFormat = "G6";
                dResult = Math.Round(d1, 5);
            }
            return dResult.ToString(strFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Divides volume by lot size, so 250000 with a lot size of 100000 gives 2.5, shown as
        /// "2.5". A lot size of zero returns "0" instead of dividing.
        /// </summary>
        public static string VolumeInLotsToSpectialStr(this double volume, double lotSize)
        {
            if (Double.IsNaN(volume)) return string.Empty;
            if (lotSize == 0) return 0.ToString();

            var val = volume / lotSize;
            return SpecialCutVolume(val);
        }

        /// <summary>
        /// Within each suffix band, values 1 to 10 get two decimals, 10 to 100 get one and 100 or
        /// more get none, so 23,456,789 becomes "23.5 M". The thousands band always uses no
        /// decimals, so 1499 becomes "1 K". Values below 1000 go to SpecialCutVolume.
        /// </summary>
        public static string VolumeInQtyToSpectialStr(this double vol)
        {
            string volumeStr;
            if (Double.IsNaN(vol)) volumeStr = string.Empty;
            else if (vol >= 100000000000) volumeStr = $"{(vol / 1000000000).ToString(VolFormat, CultureInfo.InvariantCulture)} B";
            else if (vol >= 10000000000) volumeStr = $"{(vol / 1000000000).ToString(VolMioMoreThan10Format, CultureInfo.InvariantCulture)} B";
            else if (vol >= 1000000000) volumeStr = $"{(vol / 1000000000).ToString(VolMioLess10Format, CultureInfo.InvariantCulture)} B";
            else if (vol >= 100000000) volumeStr = $"{(vol / 1000000).ToString(VolFormat, CultureInfo.InvariantCulture)} M";
            else if (vol >= 10000000) volumeStr = $"{(vol / 1000000).ToString(VolMioMoreThan10Format, CultureInfo.InvariantCulture)} M";
            else if (vol >= 1000000) volumeStr = $"{(vol / 1000000).ToString(VolMioLess10Format, CultureInfo.InvariantCulture)} M";
            else if (vol >= 1000) volumeStr = $"{(vol / 1000).ToString(VolFormat, CultureInfo.InvariantCulture)} K";
            else
            {
                volumeStr = SpecialCutVolume(vol);
            }
            return volumeStr;
        }
    }
}
