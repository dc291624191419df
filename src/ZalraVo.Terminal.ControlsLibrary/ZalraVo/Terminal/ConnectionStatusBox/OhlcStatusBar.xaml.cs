using System.Windows.Controls;

namespace ZalraVo.Terminal.ConnectionStatusBox
{
    /// <summary>
    /// Status bar text of the bar under the chart cursor.
    /// </summary>
    public partial class OhlcStatusBar : UserControl
    {
        public OhlcStatusBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The chart gives time, open, high, low, close and volume in that order; fewer than the
        /// four prices (no bar under the cursor) clears the text.
        /// </summary>
        public void Update(string[] strings)
        {
            if (strings == null || strings.Length < 5)
            {
                ohlcText.Text = string.Empty;
                return;
            }

            ohlcText.Text = $"{strings[0]}  O: {strings[1]}  H: {strings[2]}  L: {strings[3]}  C: {strings[4]}";
            if (strings.Length > 5 && !string.IsNullOrEmpty(strings[5]))
                ohlcText.Text += $"  V: {strings[5]}";
        }
    }
}
