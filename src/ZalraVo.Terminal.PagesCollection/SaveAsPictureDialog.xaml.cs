/*
 * Collects screenshot options: which capture mode radio button is checked, plus a positive width
 * and height prefilled from the given size. Each size box keeps its last non-zero value in Tag.
 * Key filtering, text-change and focus handlers keep the text numeric. ScreenShotSize falls back
 * to Tag whenever the text is not a positive integer. OK sets DialogResult to true, while Cancel
 * closes without setting it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class SaveAsPictureDialog : System.Windows.Window
    {
        public SaveAsPictureDialog(Size scrSize)
        {
            InitializeComponent();

            // Sizes are rounded, so 1279.6 becomes 1280; Tag starts as an int and later holds a
            // string, which is why it is always read through ToString.
            txtWidth.Text = ((int)System.Math.Round(scrSize.Width)).ToString();
            txtWidth.Tag = (int)System.Math.Round(scrSize.Width);

            txtHeight.Text = ((int)System.Math.Round(scrSize.Height)).ToString();
            txtHeight.Tag = (int)System.Math.Round(scrSize.Height);
        }

        #region public member

        public bool ActiveWorkSpaceChecked => rbtnActiveWorkSpace.IsChecked.Value;

        public bool ChartAsIsChecked => rbtnChartAsIs.IsChecked.Value;

        public bool ResizedChartChecked => rbtnResizedChart.IsChecked.Value;

        public System.Windows.Size ScreenShotSize => new System.Windows.Size(ScreenShotWidth, ScreenShotHeight);

        private int ScreenShotWidth => GetTextBoxValue(txtWidth);

        private int ScreenShotHeight => GetTextBoxValue(txtHeight);

        private int GetTextBoxValue(TextBox txt)
        {
            int value = 0;
            // Zero, negative or unparsable text falls back to the last remembered value in Tag.
            if (int.TryParse(txt.Text, out value) && value > 0)
            {
                return value;
            }
            return int.Parse(txt.Tag.ToString());
        }

        #endregion

        #region event handler

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            // Only digit keys, Tab, Escape and Enter reach the box, and every other key is
            // swallowed; text that arrives some other way is still checked in TextChanged.
            if (e.Key == Key.Tab || e.Key == Key.Escape || e.Key == Key.Enter)
                return;
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                return;
            e.Handled = true;
        }

        #region for correct text

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            CorrectTxt(sender);
        }
#pragma warning disable IDE0060 // Remove unused parameter
        /// <summary>
        /// Selecting all text on focus lets a typed digit replace the whole value.
        /// </summary>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
#pragma warning restore IDE0060 // Remove unused parameter
        {
            var txt = sender as TextBox;
            if (txt == null)
                return;
            txt.SelectAll();
        }

        private void CorrectTxt(object sender, bool correctValue = false)
        {
            var txt = sender as TextBox;
            if (txt == null)
                return;
            // Clearing the box shows 0 instead of an empty string; that 0 is not stored in Tag.
            if (txt.Text == string.Empty)
            {
                txt.Text = "0";
                return;
            }
            var txtVal = 0;
            if (int.TryParse(txt.Text, out txtVal))
            {

                // On losing focus a 0 is reverted: with Tag 800, clearing the box shows 0 while
                // editing and 800 once focus leaves.
                if (txtVal == 0 & correctValue)
                    txt.Text = txt.Tag.ToString();
                // Only non-zero values become the new fallback.
                if (txtVal != 0)
                    txt.Tag = txt.Text;
            }
            else
                txt.Text = txt.Tag.ToString();
        }

        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
            CorrectTxt(sender, true);
        }
        #endregion

        #endregion
    }
}
