/*
 * Shows a disclaimer about click trading modes and records which mode the user accepted, which the
 * caller reads from IsOctSelected or IsDctSelected after the window closes. Creating the dialog
 * marks the disclaimer as shown in Config. With no mode passed, the user picks a mode with two
 * buttons. With a mode passed, a single OK button confirms that mode.
 */
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;
using T = ZalraVo.Terminal.Common.BusinessObjects.OneClickTradingModes;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class OctDisclaimerDialog : System.Windows.Window
    {
        private bool _isOctSelected;
        private bool _isDctSelected;
        private T? _tradingMode;

        public bool IsOctSelected => _isOctSelected;
        public bool IsDctSelected => _isDctSelected;

        /// <summary>
        /// True only when both the agree box and the don't-ask-again box are checked; the second
        /// box counts for nothing while agreement is off.
        /// </summary>
        public bool IsDontAskAgain => (checkAgree.IsChecked.Value)? checkDontAskAgain.IsChecked.Value: false;

        public OctDisclaimerDialog(T? tradingMode = null)
        {
            _isOctSelected = false;
            _isDctSelected = false;
            _tradingMode = tradingMode;
            InitializeComponent();
            Config.IsOctDisclaimerShownOnce = true;

            // Passing a mode swaps the two choice buttons for OK; the DCT button is Hidden rather
            // than Collapsed, so it still takes up layout space.
            if(tradingMode != null)
            {
                btnOK.Visibility = Visibility.Visible;
                btnOct.Visibility = Visibility.Collapsed;
                btnDct.Visibility = Visibility.Hidden;
            }
        }

        #region EventHandlers

        private void btnOct_Click(object sender, RoutedEventArgs e)
        {
            _isOctSelected = true;
            this.Close();
        }

        private void btnDct_Click(object sender, RoutedEventArgs e)
        {
            _isDctSelected = true;
            this.Close();
        }

        /// <summary>
        /// Closing without a choice leaves both flags false, which the caller sees as a cancel.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Any other mode sets neither flag, so OK then behaves like Cancel.
            if (_tradingMode != null)
            {
                if (_tradingMode == T.oneClickTrading)
                    _isOctSelected = true;

                else if (_tradingMode == T.doubleClickTrading)
                    _isDctSelected = true;
            }
            this.Close();
        }

        /// <summary>
        /// Runs after content is rendered, so ActualHeight reflects the auto-sized content before
        /// it is capped; any failure is swallowed and leaves the size unchanged.
        /// </summary>
        private void OctDisclaimerDialogWindow_ContentRendered(object sender, System.EventArgs e)
        {
            try
            {
                //Bug fixing "dialog is too big". SizeToContent property was changed while dialog is running.
                //If text in the dialog is very big, the dialog will be bigger than the screen.

                SizeToContent = SizeToContent.Manual;

                //Calculate the dialog size on the current screen
                var screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int)this.Left, (int)this.Top));
                if (screen != null)
                {
                    // With a 1000 px working area, the height is capped at 750 and a window whose
                    // top is above zero is moved down to 100.
                    var screenHeight = screen.WorkingArea.Height;
                    var maxHeightPercent = 0.75;            //75%
                    var maxHeight = maxHeightPercent * screenHeight;

                    var topPosition = 0.1 * screenHeight;   //10%
                    if (ActualHeight > maxHeight)
                        Height = maxHeight;

                    if (this.Top < 0)
                        Top = topPosition;
                }
            }
            catch { }
        }
    }
}
