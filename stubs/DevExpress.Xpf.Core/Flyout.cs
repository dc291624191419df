// Stand-in for DevExpress WPF, which no registry serves: a flyout that shows its content in a popup at its placement target only while it is open.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors/flyout", "DevExpress.Xpf.Editors.Flyout")]

namespace DevExpress.Xpf.Editors.Flyout
{
    public enum FlyoutPlacement
    {
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>
    /// Its template is a popup that holds the content, open while IsOpen, placed beside
    /// PlacementTarget with the offsets.
    /// </summary>
    public class FlyoutControl : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(FlyoutControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyProperty.Register("PlacementTarget", typeof(UIElement), typeof(FlyoutControl), new PropertyMetadata(null));

        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register("Placement", typeof(FlyoutPlacement), typeof(FlyoutControl), new PropertyMetadata(FlyoutPlacement.Right));

        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(FlyoutControl), new PropertyMetadata(0d));

        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof(double), typeof(FlyoutControl), new PropertyMetadata(0d));

        private static readonly ControlTemplate PopupTemplate = CreatePopupTemplate();

        public FlyoutControl()
        {
            Template = PopupTemplate;
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public UIElement PlacementTarget
        {
            get { return (UIElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        public FlyoutPlacement Placement
        {
            get { return (FlyoutPlacement)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }
    
        private static ControlTemplate CreatePopupTemplate()
        {
            var popup = new FrameworkElementFactory(typeof(Popup));
            popup.SetValue(Popup.IsOpenProperty, new TemplateBindingExtension(IsOpenProperty));
            popup.SetValue(Popup.PlacementTargetProperty, new TemplateBindingExtension(PlacementTargetProperty));
            popup.SetValue(Popup.HorizontalOffsetProperty, new TemplateBindingExtension(HorizontalOffsetProperty));
            popup.SetValue(Popup.VerticalOffsetProperty, new TemplateBindingExtension(VerticalOffsetProperty));
            popup.SetBinding(Popup.PlacementProperty, new Binding(nameof(Placement)) { RelativeSource = RelativeSource.TemplatedParent, Converter = new PlacementConverter() });
            popup.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var template = new ControlTemplate(typeof(FlyoutControl)) { VisualTree = popup };
            template.Seal();
            return template;
        }

        /// <summary>
        /// A flyout placement is the popup placement of the same name.
        /// </summary>
        private class PlacementConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return Enum.Parse<PlacementMode>(value.ToString());
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
