// Stand-in for DevExpress WPF, which no registry serves: the digital gauge, a template of WPF's own text block showing its Text.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/gauges", "DevExpress.Xpf.Gauges")]

namespace DevExpress.Xpf.Gauges
{
    public class DigitalGaugeControl : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DigitalGaugeControl), new PropertyMetadata(null));

        private static readonly ControlTemplate TextTemplate = CreateTextTemplate();

        public DigitalGaugeControl()
        {
            Template = TextTemplate;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Shows Text in a plain 20-point Consolas text block, unlike the DevExpress digital gauge,
        /// which draws each symbol through segment or matrix views.
        /// </summary>
        private static ControlTemplate CreateTextTemplate()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(TextProperty));
            text.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Consolas"));
            text.SetValue(TextBlock.FontSizeProperty, 20d);
            text.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            return new ControlTemplate(typeof(DigitalGaugeControl)) { VisualTree = text };
        }
    }
}
