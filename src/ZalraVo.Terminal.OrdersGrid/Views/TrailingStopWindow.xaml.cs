using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.OrdersGrid.Views
{
    /// <summary>
    /// Asks for a custom trailing stop level in points; OK is accepted only for a level of at
    /// least MinTrailingStopValue.
    /// </summary>
    public partial class TrailingStopWindow : Window
    {
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(TrailingStopWindow));

        public static readonly DependencyProperty TrailingStopValueProperty =
            DependencyProperty.Register(nameof(TrailingStopValue), typeof(int), typeof(TrailingStopWindow));

        public TrailingStopWindow()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public int TrailingStopValue
        {
            get { return (int)GetValue(TrailingStopValueProperty); }
            set { SetValue(TrailingStopValueProperty, value); }
        }

        public int MinTrailingStopValue { get; set; }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // A value the text box could not convert keeps the last valid one; a level below the
            // minimum keeps the dialog open.
            if (Validation.GetHasError(valueTextBox) || TrailingStopValue < MinTrailingStopValue)
            {
                valueTextBox.Focus();
                return;
            }

            DialogResult = true;
        }
    }
}
