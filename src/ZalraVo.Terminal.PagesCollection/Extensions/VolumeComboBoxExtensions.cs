/*
 * Turns a decimal array into its values as sorted, invariant-culture strings.
 */
using System;
using System.Globalization;

namespace ZalraVo.Terminal.PagesCollection.Extensions
{
	public static class VolumeComboBoxExtensions
	{
        public static string[] GetStringArrayByDecimalArray(this decimal[] arDecimal)
        {
            if (arDecimal != null)
            {
                // Sorting a clone leaves the caller's array order untouched; for example {2.5, 1}
                // gives "1", "2.5".
                var result = (decimal[])arDecimal.Clone();
                Array.Sort(result);
                var res = new string[result.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    res[i] = result[i].ToString(CultureInfo.InvariantCulture);
                }

                return res;
            }
            else
            {
                // A null array yields an empty array rather than null.
                return new string[0];
            }
        }
    }
}
