// Stand-in for DevExpress WPF, which no registry serves: editor settings that grid columns carry (a combo box's items, a colour picker).
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Editors.Settings
{
    public enum ColorPickerMode
    {
        Standard,
        Advanced
    }

    public class BaseEditSettings : FrameworkContentElement
    {
    }

    public class ComboBoxEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ComboBoxEditSettings), new PropertyMetadata(null));

        public static readonly DependencyProperty PopupContentTemplateProperty =
            DependencyProperty.Register("PopupContentTemplate", typeof(ControlTemplate), typeof(ComboBoxEditSettings), new PropertyMetadata(null));

        public event ClosePopupEventHandler PopupClosed;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ControlTemplate PopupContentTemplate
        {
            get { return (ControlTemplate)GetValue(PopupContentTemplateProperty); }
            set { SetValue(PopupContentTemplateProperty, value); }
        }

        public string ValueMember { get; set; }

        public string DisplayMember { get; set; }

        public bool IsTextEditable { get; set; } = true;
    }

    public class ColorEditSettings : BaseEditSettings
    {
        public ColorPickerMode PopupColorPickerMode { get; set; }

        public FontWeight FontWeight { get; set; }

        public bool StretchToFitPopupWidth { get; set; }

        public HorizontalAlignment PopupItemsHorizontalAlignment { get; set; }

        public bool AutoPopulateColumns { get; set; }
    }
}
