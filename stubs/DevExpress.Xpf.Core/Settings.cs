// Stand-in for DevExpress WPF, which no registry serves: editor settings that grid columns carry and the editors they make for a cell (a combo box of items that raises PopupClosed, a colour picker), two-way on the cell's field.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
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
        /// <summary>
        /// The editor of a grid cell, its value bound two-way to the row's field; none where the
        /// settings have no editor of their own.
        /// </summary>
        internal virtual FrameworkElement CreateEditor(object row, string fieldName)
        {
            return null;
        }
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

        /// <summary>
        /// A combo of ItemsSource, each item shown by its DisplayMember; the ValueMember of the
        /// item the user chooses (the item itself where none is set) is written to the field, and
        /// when the items change the combo shows the field's value among the new ones (a combo
        /// would drop its choice and write none). Closing its drop-down raises PopupClosed.
        /// </summary>
        internal override FrameworkElement CreateEditor(object row, string fieldName)
        {
            var combo = new ComboBox { DisplayMemberPath = DisplayMember ?? string.Empty, SelectedValuePath = ValueMember ?? string.Empty };
            combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { Source = this });
            var value = combo.SetBinding(Selector.SelectedValueProperty, new Binding(fieldName) { Source = row, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit });
            combo.SelectionChanged += (s, e) =>
            {
                if (e.AddedItems.Count > 0 && (combo.IsDropDownOpen || combo.IsKeyboardFocusWithin))
                    value.UpdateSource();
            };
            ((INotifyCollectionChanged)combo.Items).CollectionChanged += (s, e) => value.UpdateTarget();
            combo.DropDownClosed += (s, e) => PopupClosed?.Invoke(combo, new ClosePopupEventArgs());
            return combo;
        }
    }

    public class ColorEditSettings : BaseEditSettings
    {
        public ColorPickerMode PopupColorPickerMode { get; set; }

        public FontWeight FontWeight { get; set; }

        public bool StretchToFitPopupWidth { get; set; }

        public HorizontalAlignment PopupItemsHorizontalAlignment { get; set; }

        public bool AutoPopulateColumns { get; set; }

        /// <summary>
        /// The colour editor, its Color the field's value.
        /// </summary>
        internal override FrameworkElement CreateEditor(object row, string fieldName)
        {
            var editor = new PopupColorEdit();
            editor.SetBinding(PopupColorEdit.ColorProperty, new Binding(fieldName) { Source = row, Mode = BindingMode.TwoWay });
            return editor;
        }
    }
}
