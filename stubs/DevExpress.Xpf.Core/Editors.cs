// Stand-in for DevExpress WPF, which no registry serves: the editors as templates of WPF's own controls: a text box that takes a typed value on Enter or focus loss, a spin editor with up and down buttons, arrow keys and wheel, a combo of named colours, a QR code drawn with QRCoder.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using QRCoder;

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

        // The focus goes to the text box or combo of the template, not to the editor around it.
        static BaseEdit()
        {
            FocusableProperty.OverrideMetadata(typeof(BaseEdit), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// This stub has a plain CLR event raised on the editor itself. In DevExpress,
        /// EditValueChanged is a routed event that reaches the editor's containers too.
        /// </summary>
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

    /// <summary>
    /// A text box that shows EditValue (through Mask where one is set) and takes the typed text
    /// as the new EditValue on Enter or when it loses the focus.
    /// </summary>
    public class TextEdit : BaseEdit
    {
        private static readonly ControlTemplate TextTemplate = new ControlTemplate(typeof(TextEdit)) { VisualTree = CreateEditorBox() };

        private TextBox editor;

        private string mask;

        public TextEdit()
        {
            Template = TextTemplate;
        }

        public string Mask
        {
            get { return mask; }
            set
            {
                mask = value;
                ShowValue();
            }
        }

        /// <summary>
        /// MaskType and MaskUseAsDisplayFormat are stored but never read in this stub, so Mask only
        /// formats the shown text. In DevExpress, a mask of a numeric mask type also restricts what
        /// can be typed.
        /// </summary>
        public MaskType MaskType { get; set; }

        public bool MaskUseAsDisplayFormat { get; set; }

        /// <summary>
        /// The value as the editor shows it: its text in the invariant culture, formatted by Mask
        /// where one is set.
        /// </summary>
        public string DisplayText => !string.IsNullOrEmpty(Mask) && EditValue is IFormattable formattable
            ? formattable.ToString(Mask, CultureInfo.InvariantCulture)
            : Convert.ToString(EditValue, CultureInfo.InvariantCulture) ?? string.Empty;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (editor != null)
                editor.LostKeyboardFocus -= Editor_LostKeyboardFocus;
            editor = GetTemplateChild("PART_Editor") as TextBox;
            if (editor != null)
                editor.LostKeyboardFocus += Editor_LostKeyboardFocus;
            ShowValue();
        }

        internal static FrameworkElementFactory CreateEditorBox()
        {
            var box = new FrameworkElementFactory(typeof(TextBox), "PART_Editor");
            box.SetValue(BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            box.SetValue(VerticalContentAlignmentProperty, VerticalAlignment.Center);
            return box;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                CommitText();
            base.OnPreviewKeyDown(e);
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            ShowValue();
            base.OnEditValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// Takes the typed text, where it differs from the text shown, as the new value; then shows
        /// the value, so text that reads as no value is put back.
        /// </summary>
        protected void CommitText()
        {
            if (editor == null || editor.Text == DisplayText)
                return;
            TakeText(editor.Text.Trim());
            ShowValue();
        }

        /// <summary>
        /// A value of a number, date or other convertible type takes the text converted to that
        /// type, unless it reads as none; an empty text clears it; any other value takes the text
        /// itself.
        /// </summary>
        protected virtual void TakeText(string text)
        {
            try
            {
                EditValue = text.Length == 0 ? null
                    : EditValue is IConvertible && !(EditValue is string) ? Convert.ChangeType(text, EditValue.GetType(), CultureInfo.InvariantCulture)
                    : text;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
            }
        }

        protected void ShowValue()
        {
            if (editor != null)
                editor.Text = DisplayText;
        }

        private void Editor_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CommitText();
        }
    }


    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(bool isSpinUp)
            : base(SpinEdit.SpinEvent)
        {
            IsSpinUp = isSpinUp;
        }

        public bool IsSpinUp { get; }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((SpinEventHandler)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// Value and EditValue are one value: setting either updates the other. The up and down
    /// buttons, the arrow keys and the wheel raise Spin and, unless a handler handles it, move
    /// Value by Increment within MinValue and MaxValue.
    /// </summary>
    public class SpinEdit : TextEdit
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(decimal), typeof(SpinEdit),
                new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SpinEdit)d).OnValueChanged((decimal)e.NewValue)));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(decimal?), typeof(SpinEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(decimal?), typeof(SpinEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register("Increment", typeof(decimal), typeof(SpinEdit), new PropertyMetadata(1m));

        public static readonly RoutedEvent SpinEvent =
            EventManager.RegisterRoutedEvent("Spin", RoutingStrategy.Bubble, typeof(SpinEventHandler), typeof(SpinEdit));

        private static readonly ControlTemplate SpinTemplate = CreateSpinTemplate();

        private ButtonBase spinUp;

        private ButtonBase spinDown;

        public SpinEdit()
        {
            Template = SpinTemplate;
        }

        public event SpinEventHandler Spin
        {
            add { AddHandler(SpinEvent, value); }
            remove { RemoveHandler(SpinEvent, value); }
        }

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

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (spinUp != null)
                spinUp.Click -= SpinUp_Click;
            if (spinDown != null)
                spinDown.Click -= SpinDown_Click;
            spinUp = GetTemplateChild("PART_SpinUp") as ButtonBase;
            spinDown = GetTemplateChild("PART_SpinDown") as ButtonBase;
            if (spinUp != null)
                spinUp.Click += SpinUp_Click;
            if (spinDown != null)
                spinDown.Click += SpinDown_Click;
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (TryGetDecimal(newValue, out var value))
                Value = value;
            base.OnEditValueChanged(oldValue, newValue);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                OnSpin(e.Key == Key.Up);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsKeyboardFocusWithin && e.Delta != 0)
            {
                OnSpin(e.Delta > 0);
                e.Handled = true;
            }
            base.OnMouseWheel(e);
        }

        protected override void TakeText(string text)
        {
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
                EditValue = WithinBounds(value);
        }

        /// <summary>
        /// The typed text is taken first, so the handlers of Spin and the step see it.
        /// </summary>
        private void OnSpin(bool isSpinUp)
        {
            CommitText();
            var e = new SpinEventArgs(isSpinUp);
            RaiseEvent(e);
            if (!e.Handled)
                Value = WithinBounds(Value + (isSpinUp ? Increment : -Increment));
        }

        private decimal WithinBounds(decimal value)
        {
            if (MinValue.HasValue && value < MinValue.Value)
                value = MinValue.Value;
            if (MaxValue.HasValue && value > MaxValue.Value)
                value = MaxValue.Value;
            return value;
        }

        // EditValue keeps the type its binding gave it while it holds the same number.
        private void OnValueChanged(decimal value)
        {
            if (!TryGetDecimal(EditValue, out var current) || current != value)
                EditValue = value;
        }

        private static bool TryGetDecimal(object value, out decimal result)
        {
            result = 0m;
            if (value == null || value is string text && text.Length == 0)
                return false;
            try
            {
                result = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return false;
            }
        }

        private static ControlTemplate CreateSpinTemplate()
        {
            var buttons = new FrameworkElementFactory(typeof(UniformGrid));
            buttons.SetValue(UniformGrid.ColumnsProperty, 1);
            buttons.SetValue(DockPanel.DockProperty, Dock.Right);
            buttons.AppendChild(CreateSpinButton("PART_SpinUp", "\u25B2"));
            buttons.AppendChild(CreateSpinButton("PART_SpinDown", "\u25BC"));

            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(buttons);
            panel.AppendChild(CreateEditorBox());
            return new ControlTemplate(typeof(SpinEdit)) { VisualTree = panel };
        }

        private static FrameworkElementFactory CreateSpinButton(string name, string arrow)
        {
            var button = new FrameworkElementFactory(typeof(RepeatButton), name);
            button.SetValue(ContentControl.ContentProperty, arrow);
            button.SetValue(FontSizeProperty, 6d);
            button.SetValue(PaddingProperty, new Thickness(3, 0, 3, 0));
            button.SetValue(FocusableProperty, false);
            return button;
        }

        private void SpinUp_Click(object sender, RoutedEventArgs e)
        {
            OnSpin(true);
        }

        private void SpinDown_Click(object sender, RoutedEventArgs e)
        {
            OnSpin(false);
        }
    }

    /// <summary>
    /// This stub's DateEdit is a plain TextEdit with no drop-down. DevExpress DateEdit opens a
    /// calendar to pick a date from.
    /// </summary>
    public class DateEdit : TextEdit
    {
    }

    /// <summary>
    /// A combo of the named colours, with the current colour first where it has no name.
    /// </summary>
    public class PopupColorEdit : BaseEdit
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(PopupColorEdit),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((PopupColorEdit)d).ShowColor()));

        /// <summary>
        /// This stub offers only the properties of WPF's Colors class, plus the current colour
        /// where it has no name. DevExpress PopupColorEdit opens a palette popup from which other
        /// colours can also be chosen.
        /// </summary>
        private static readonly NamedColor[] NamedColors = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Select(p => new NamedColor(p.Name, (Color)p.GetValue(null))).ToArray();

        private static readonly ControlTemplate ColorTemplate = CreateColorTemplate();

        private ComboBox colors;

        public PopupColorEdit()
        {
            Template = ColorTemplate;
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (colors != null)
                colors.SelectionChanged -= Colors_SelectionChanged;
            colors = GetTemplateChild("PART_Colors") as ComboBox;
            ShowColor();
            if (colors != null)
                colors.SelectionChanged += Colors_SelectionChanged;
        }

        private void ShowColor()
        {
            if (colors == null)
                return;
            var current = NamedColors.FirstOrDefault(c => c.Color == Color);
            if (current == null)
            {
                current = new NamedColor(Color.ToString(CultureInfo.InvariantCulture), Color);
                colors.ItemsSource = new[] { current }.Concat(NamedColors).ToArray();
            }
            else if (colors.ItemsSource != NamedColors)
                colors.ItemsSource = NamedColors;
            colors.SelectedItem = current;
        }

        private void Colors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (colors.SelectedItem is NamedColor item)
                Color = item.Color;
        }

        private static ControlTemplate CreateColorTemplate()
        {
            var swatch = new FrameworkElementFactory(typeof(Rectangle));
            swatch.SetValue(WidthProperty, 16d);
            swatch.SetValue(HeightProperty, 12d);
            swatch.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));
            swatch.SetValue(Shape.StrokeProperty, Brushes.Gray);
            swatch.SetBinding(Shape.FillProperty, new Binding(nameof(NamedColor.Brush)));
            var name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding(nameof(NamedColor.Name)));
            var item = new FrameworkElementFactory(typeof(StackPanel));
            item.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            item.AppendChild(swatch);
            item.AppendChild(name);

            var combo = new FrameworkElementFactory(typeof(ComboBox), "PART_Colors");
            combo.SetValue(ItemsControl.ItemTemplateProperty, new DataTemplate { VisualTree = item });
            return new ControlTemplate(typeof(PopupColorEdit)) { VisualTree = combo };
        }

        public sealed class NamedColor
        {
            public NamedColor(string name, Color color)
            {
                Name = name;
                Color = color;
                Brush = new SolidColorBrush(color);
                Brush.Freeze();
            }

            public string Name { get; }

            public Color Color { get; }

            public SolidColorBrush Brush { get; }
        }
    }

    /// <summary>
    /// These arguments carry nothing in this stub. In DevExpress, ClosePopupEventArgs also tells
    /// how the popup was closed and which value it would give the editor.
    /// </summary>
    public class ClosePopupEventArgs : RoutedEventArgs
    {
    }

    public delegate void ClosePopupEventHandler(object sender, ClosePopupEventArgs e);

    /// <summary>
    /// Draws EditValue's text as a QR code (QRCoder); no value draws nothing.
    /// </summary>
    public class BarCodeEdit : BaseEdit
    {
        private static readonly ControlTemplate CodeTemplate = CreateCodeTemplate();

        private Image code;

        public BarCodeEdit()
        {
            Template = CodeTemplate;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            code = GetTemplateChild("PART_Code") as Image;
            DrawCode();
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            DrawCode();
            base.OnEditValueChanged(oldValue, newValue);
        }

        private void DrawCode()
        {
            if (code == null)
                return;
            var text = Convert.ToString(EditValue, CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(text))
            {
                code.Source = null;
                return;
            }

            // This stub always draws a QR code at error correction level Q with 10 pixels per
            // module. DevExpress BarCodeEdit draws the symbology its style settings select.
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q))
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = new MemoryStream(new PngByteQRCode(data).GetGraphic(10));
                bitmap.EndInit();
                bitmap.Freeze();
                code.Source = bitmap;
            }
        }

        private static ControlTemplate CreateCodeTemplate()
        {
            var image = new FrameworkElementFactory(typeof(Image), "PART_Code");
            image.SetValue(Image.StretchProperty, Stretch.Uniform);
            image.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor);
            return new ControlTemplate(typeof(BarCodeEdit)) { VisualTree = image };
        }
    }
}
