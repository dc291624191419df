// Stand-in for DevExpress WPF, which no registry serves: the digital gauge as a plain control.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/gauges", "DevExpress.Xpf.Gauges")]

namespace DevExpress.Xpf.Gauges
{
    public class DigitalGaugeControl : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DigitalGaugeControl), new PropertyMetadata(null));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
