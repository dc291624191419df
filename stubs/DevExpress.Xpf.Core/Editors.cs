// Stand-in for DevExpress WPF, which no registry serves: the editors (text, spin, date, colour) as plain controls that keep the value they are given and report its changes.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.Settings")]

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// The value behind an editor in a grid cell or group row.
    /// </summary>
    public class EditableDataObject : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(EditableDataObject), new PropertyMetadata(null));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    /// <summary>
    /// Holds the edit logic of an editor; its handlers are looked up by name through reflection.
    /// </summary>
    public class EditStrategyBase
    {
    }

    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));

        private EditStrategyBase editStrategy;

        public event EditValueChangedEventHandler EditValueChanged;

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        protected internal EditStrategyBase EditStrategy => editStrategy ??= new EditStrategyBase();

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
        }
    }

    public enum MaskType
    {
        None,
        Numeric
    }

    public class TextEdit : BaseEdit
    {
        public string Mask { get; set; }

        public MaskType MaskType { get; set; }

        public bool MaskUseAsDisplayFormat { get; set; }

        /// <summary>
        /// The value as the editor shows it: its text in the invariant culture.
        /// </summary>
        public string DisplayText => System.Convert.ToString(EditValue, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
    }


    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(bool isSpinUp)
        {
            IsSpinUp = isSpinUp;
        }

        public bool IsSpinUp { get; }
    }

    /// <summary>
    /// Value and EditValue are one value: setting either updates the other.
    /// </summary>
    public class SpinEdit : TextEdit
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(decimal), typeof(SpinEdit),
                new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SpinEdit)d).EditValue = e.NewValue));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(decimal?), typeof(SpinEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(decimal?), typeof(SpinEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register("Increment", typeof(decimal), typeof(SpinEdit), new PropertyMetadata(1m));

        public event SpinEventHandler Spin;

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public decimal? MinValue
        {
            get { return (decimal?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public decimal? MaxValue
        {
            get { return (decimal?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public decimal Increment
        {
            get { return (decimal)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (newValue != null && !(newValue is string s && s.Length == 0))
                Value = Convert.ToDecimal(newValue);
            base.OnEditValueChanged(oldValue, newValue);
        }
    }

    public class DateEdit : TextEdit
    {
    }

    public class PopupColorEdit : BaseEdit
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(PopupColorEdit),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
    }

    public class ClosePopupEventArgs : RoutedEventArgs
    {
    }

    public delegate void ClosePopupEventHandler(object sender, ClosePopupEventArgs e);

    public class BarCodeEdit : BaseEdit
    {
    }
}
