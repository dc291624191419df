// Stand-in for Infragistics WPF, which no registry serves: a date and time editor, a text box that shows its Value and takes a typed date within its ValueConstraint.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/Editors", "Infragistics.Windows.Editors")]

namespace Infragistics.Windows.Editors
{
    // Plain object rather than a Freezable: the program changes the bounds of a constraint held
    // by a style setter.
    public class ValueConstraint
    {
        public object MinInclusive { get; set; }

        public object MaxInclusive { get; set; }

        internal bool Allows(DateTime value)
        {
            return !(MinInclusive is DateTime min && value < min) && !(MaxInclusive is DateTime max && value > max);
        }
    }

    public class XamDateTimeEditor : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(XamDateTimeEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty ValueConstraintProperty =
            DependencyProperty.Register("ValueConstraint", typeof(ValueConstraint), typeof(XamDateTimeEditor));

        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register("Format", typeof(string), typeof(XamDateTimeEditor),
                new FrameworkPropertyMetadata(null, (d, e) => ((XamDateTimeEditor)d).ShowValue()));

        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<object>), typeof(XamDateTimeEditor));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public ValueConstraint ValueConstraint
        {
            get { return (ValueConstraint)GetValue(ValueConstraintProperty); }
            set { SetValue(ValueConstraintProperty, value); }
        }

        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (XamDateTimeEditor)d;
            editor.ShowValue();
            editor.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private void ShowValue()
        {
            Text = Value is DateTime date ? date.ToString(Format ?? "g") : Value?.ToString() ?? string.Empty;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            Commit();
            base.OnLostFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                Commit();
            base.OnKeyDown(e);
        }

        // Typed text becomes the Value when it reads as a date the constraint allows; any other
        // text is put back to the current Value.
        private void Commit()
        {
            if (string.IsNullOrWhiteSpace(Text))
                Value = null;
            else if (DateTime.TryParse(Text, out var date) && (ValueConstraint == null || ValueConstraint.Allows(date)))
                Value = date;
            else
                ShowValue();
        }
    }
}
