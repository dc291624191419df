using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalraVo.Terminal.ControlsLibrary.SimpleNumericComboBox
{
    /// <summary>
    /// An editable combo box for whole numbers: its list offers values and typing or pasting
    /// anything but digits is refused.
    /// </summary>
    public class SimpleNumericComboBox : ComboBox
    {
        public SimpleNumericComboBox()
        {
            IsEditable = true;
            DataObject.AddPastingHandler(this, OnPasting);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!IsDigits(e.Text))
                e.Handled = true;

            base.OnPreviewTextInput(e);
        }

        private static void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (!(e.DataObject.GetData(typeof(string)) is string text) || !IsDigits(text))
                e.CancelCommand();
        }

        private static bool IsDigits(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(char.IsDigit);
        }
    }
}
