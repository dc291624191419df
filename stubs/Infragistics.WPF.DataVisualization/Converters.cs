// Stand-in for Infragistics WPF, which no registry serves: the brush list of the gauges and the converter that lets XAML give a plain string where an object is expected.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;

namespace Infragistics
{
    public class BrushCollection : ObservableCollection<Brush>
    {
    }

    public class ObjectConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string ? value : base.ConvertFrom(context, culture, value);
        }
    }
}
