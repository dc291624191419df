// Stand-in for Infragistics WPF, which no registry serves: formats a data context by a string whose {Property} or {Property:format} parts name its properties.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Infragistics
{
    public class StringFormatter
    {
        private static readonly Regex Placeholder = new Regex(@"\{([^{}:]+)(?::([^{}]*))?\}");

        public string FormatString { get; set; }

        public string Format(object context)
        {
            if (FormatString == null)
                return null;
            return Placeholder.Replace(FormatString, m =>
            {
                object value = context;
                foreach (var name in m.Groups[1].Value.Trim().Split('.'))
                    value = value?.GetType().GetProperty(name)?.GetValue(value);
                if (value is IFormattable formattable && m.Groups[2].Success)
                    return formattable.ToString(m.Groups[2].Value, CultureInfo.CurrentCulture);
                return value?.ToString() ?? string.Empty;
            });
        }
    }

    // The label format of a gauge and the values its placeholders take.
    public class BindingFormatter
    {
        public string FormatString { get; set; }

        public object[] FormatSpecifiers { get; set; }
    }
}
