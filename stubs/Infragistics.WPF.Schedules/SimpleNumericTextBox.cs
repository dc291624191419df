// Stand-in for Infragistics WPF, which no registry serves: a text box that takes digits only.
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Schedules.Primitives
{
    public class SimpleNumericTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(char.IsDigit);
            base.OnPreviewTextInput(e);
        }
    }
}
