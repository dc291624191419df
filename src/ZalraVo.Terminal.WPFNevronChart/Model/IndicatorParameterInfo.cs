/*
 * Describes one indicator parameter: its type name, its value as text, whether it is required, its
 * enum names and its file filters. ValueToString reformats values of double type.
 */
using System.Collections.Generic;
using System.Globalization;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class IndicatorParameterInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public AlgoPropertyErrorCode ErrorCode { get; set; }

        public string DataType { get; set; }

        public string Value { get; set; }
        public bool IsRequired { get; set; }

        public bool IsEnum { get; set; }
        public List<string> EnumNames { get; set; }

        public List<AlgoFileFilterEntry> FileFilters { get; set; }

        /// <summary>
        /// Reformats a value only for the plain double type name or the nullable-double type name
        /// shown. If the text parses as a decimal under the invariant culture with exponents
        /// allowed, it is written back through decimal.ToString, so "1E2" becomes "100". Other
        /// types, a null value or text that fails to parse return Value unchanged.
        /// </summary>
        public string ValueToString()
        {
            if (DataType == "System.Double" || DataType == "System.Nullable`1[[System.Double, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]")
            {
                if (Value != null && decimal.TryParse(Value, NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out decimal result))
                {
                    return result.ToString();
                }
            }
            return Value;
        }
    }
}
