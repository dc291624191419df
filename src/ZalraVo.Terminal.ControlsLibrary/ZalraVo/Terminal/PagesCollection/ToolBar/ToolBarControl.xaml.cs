/*
 * A WPF toolbar control that passes clicks from its XAML-wired handlers on to public events, so
 * the hosting page decides what each button does. Most handlers pass the sender and event args
 * through unchanged, and only when something has subscribed. The search box is different: it
 * raises its text and then clears it. The one-click trading mode combobox is kept in line with
 * Config.OneClickTrading. The control can also collapse two toolbars, switch the drawing tool
 * buttons on or off, and reapply combobox styles after a theme change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ToolBar
{
    /// <summary>
    /// Interaction logic for ToolBarControl.xaml
    /// </summary>
    public partial class ToolBarControl : UserControl
    {
        /// <summary>
        /// Each of these events is raised by one private handler below with the original sender, so
        /// subscribers receive the clicked element itself rather than this control.
        /// </summary>
        public event RoutedEventHandler BarChartButton_Click;
        public event RoutedEventHandler CandleChartButton_Click;
        public event RoutedEventHandler LineChartButton_Click;
        public event RoutedEventHandler AreaChartButton_Click;
        public event RoutedEventHandler PlusButton_Click;
        public event RoutedEventHandler MinusButton_Click;
        public event RoutedEventHandler AutoScrollButton_Checked;
        public event RoutedEventHandler ShiftChartFromRightButton_Click;
        public event RoutedEventHandler CursorButton_Click;
        public event RoutedEventHandler CrossHairButton_Click;
        public event RoutedEventHandler DepthOfMarket_Click;
        public event RoutedEventHandler NewOrder_Click;
        public event RoutedEventHandler SelectIntervalButton_Click;
        public event RoutedEventHandler LocalQuoteHistoryButton_Click;
        public event RoutedEventHandler CloseButton_Click;
        /// <summary>
        /// Unlike the other events, this one carries only the entered search text.
        /// </summary>
        public event Action<string> OnSearchTextExecute;
        public event RoutedEventHandler OptionsButton_Click;

        /// <summary>
        /// This is true while TradingModeCombobox_OnSelectionChanged is matching a selection. The
        /// SelectedItem assignment in UpdateOctModeControl raises SelectionChanged again, and this
        /// flag makes that nested call return at once instead of being treated as a user pick.
        /// </summary>
        private bool _init;

        public ToolBarControl()
        {
            InitializeComponent();
        }

        public void HideSomeToolbars()
        {
            // Collapsed also removes the toolbars' layout space, unlike Hidden.
            standardToolBar.Visibility = Visibility.Collapsed;
            optionsToolBar.Visibility = Visibility.Collapsed;
        }

        private void toolBarBarChartButton_Click(object sender, RoutedEventArgs e)
        {
            BarChartButton_Click?.Invoke(sender, e);
        }

        private void toolBarCandleChartButton_Click(object sender, RoutedEventArgs e)
        {
            CandleChartButton_Click?.Invoke(sender, e);
        }

        private void toolBarLineChartButton_Click(object sender, RoutedEventArgs e)
        {
            LineChartButton_Click?.Invoke(sender, e);
        }

        private void toolBarAreaChartButton_Click(object sender, RoutedEventArgs e)
        {
            AreaChartButton_Click?.Invoke(sender, e);
        }

        private void toolBarPlusButton_Click(object sender, RoutedEventArgs e)
        {
            if (PlusButton_Click != null)
                PlusButton_Click(sender, e);
        }

        private void toolBarMinusButton_Click(object sender, RoutedEventArgs e)
        {
            if (MinusButton_Click != null)
                MinusButton_Click(sender, e);
        }

        private void toolBarAutoScrollButton_Checked(object sender, RoutedEventArgs e)
        {
            if (AutoScrollButton_Checked != null)
                AutoScrollButton_Checked(sender, e);
        }

        private void toolBarShiftChartFromRightButton_Click(object sender, RoutedEventArgs e)
        {
            if (ShiftChartFromRightButton_Click != null)
                ShiftChartFromRightButton_Click(sender, e);
        }

        private void toolBarCursorButton_Click(object sender, RoutedEventArgs e)
        {
            if (CursorButton_Click != null)
                CursorButton_Click(sender, e);
        }

        private void toolBarCrossHairButton_Click(object sender, RoutedEventArgs e)
        {
            if (CrossHairButton_Click != null)
                CrossHairButton_Click(sender, e);
        }

        public void EnableDrawObjectButtons(bool isEnabled)
        {
            // The chained assignment passes isEnabled from right to left through every listed
            // button. A new drawing button keeps its own state unless it is added to this chain.
            toolBarDrawVerticalLine.IsEnabled = toolBarDrawHorizontalLine.IsEnabled = toolBarDrawTrendline.IsEnabled = 
            toolBarDrawVerticalLine2.IsEnabled = toolBarDrawHorizontalLine2.IsEnabled = toolBarDrawTrendline2.IsEnabled = 
            toolBarDrawTrendlineByAngle2.IsEnabled = toolBarDrawFibonacci2.IsEnabled = toolBarDrawLinearRegression2.IsEnabled = 
            toolBarDrawEquidistant2.IsEnabled = toolBarDrawStandardDeviation2.IsEnabled = 
            toolBarDrawGannLine2.IsEnabled = toolBarDrawGannFan2.IsEnabled = toolBarDrawGannGrid2.IsEnabled = 
            toolBarDrawFibonacciRetracement2.IsEnabled = toolBarDrawFibonacciTimeZones2.IsEnabled = 
            toolBarDrawFibonacciFan2.IsEnabled = toolBarDrawFibonacciArcs2.IsEnabled = toolBarDrawFibonacciExpansion2.IsEnabled =
            toolBarDrawRectangle2.IsEnabled = toolBarDrawTriangle2.IsEnabled = toolBarDrawEllipse2.IsEnabled =
            toolBarDrawThumbsUp2.IsEnabled = toolBarDrawThumbsDown2.IsEnabled =
            toolBarDrawArrowUp2.IsEnabled = toolBarDrawArrowDown2.IsEnabled = toolBarDrawStopSign2.IsEnabled = toolBarDrawCheckSign2.IsEnabled = 
            toolBarDrawLeftPriceLabel2.IsEnabled = toolBarDrawRightPriceLabel2.IsEnabled = toolBarDeleteAllArrows2.IsEnabled = 
            toolBarDrawAndrewsPitchfork2.IsEnabled = toolBarDrawCycleLines2.IsEnabled =
            toolBarDrawText2.IsEnabled = toolBarDrawTextLabel2.IsEnabled = isEnabled;
        }

        private void MenuOrderNewOrder(object sender, RoutedEventArgs e)
        {
            if (NewOrder_Click != null)
                NewOrder_Click(sender, e);
        }

        private void ToolBarDepthOfMarket_Click(object sender, RoutedEventArgs e)
        {
            if (DepthOfMarket_Click != null)
                DepthOfMarket_Click(sender, e);
        }

        private void OnSelectIntervalButton_Click(object sender, RoutedEventArgs e)
        {
            if (SelectIntervalButton_Click != null)
                SelectIntervalButton_Click(sender, e);
        }

        private void OnLocalQuoteHistoryButton_Click(object sender, RoutedEventArgs e)
        {
            if (LocalQuoteHistoryButton_Click != null)
                LocalQuoteHistoryButton_Click(sender, e);
        }

        private void OnCloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (CloseButton_Click != null)
                CloseButton_Click(sender, e);
        }

        private void SearchTextBox_OnSearch(object sender, RoutedEventArgs e)
        {
            // Other senders are ignored. The text is read and delivered to subscribers
            // synchronously before Clear, so they get the entered value and the box is empty
            // afterwards.
            if (sender is ControlsLibrary.SearchTextBox.SearchTextBox searchTextBox)
            {
                OnSearchTextExecute?.Invoke(searchTextBox.Text);
                searchTextBox.Clear();
            }
        }

        private void OnOptionsButton_OnClick(object sender, RoutedEventArgs e)
        {
            OptionsButton_Click?.Invoke(sender, e);
        }

        public void UpdateTheme()
        {
            // The new style is based on whatever default ComboBox style resolves now, so the three
            // comboboxes pick up the current theme. One style instance is shared by all three.
            var style = new Style()
                { TargetType = typeof(ComboBox), BasedOn = (Style)FindResource(typeof(ComboBox)) };
            ProfileCombobox.Style = style;
            TradingModeCombobox.Style = style;
            VolumeUnitCombobox.Style = style;
        }

        /// <summary>
        /// This event is raised only when the picked mode differs from Config.OneClickTrading.
        /// </summary>
        public event Action<OneClickTradingModes> ChangingOctTradingModeEvent;
        private void TradingModeCombobox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_init || sender is not ComboBox comboBox)
                return;

            // With no selection, for example after the items are cleared, the combobox falls back
            // to showing the configured mode.
            if (comboBox.SelectedItem == null)
            {
                UpdateOctModeControl();
                return;
            }

            _init = true;
            // A mode is identified by comparing the selected item's text with the localized name
            // of each enum value. If no name matches, nothing is raised and the selection stays as
            // it is.
            foreach (OneClickTradingModes value in Enum.GetValues(typeof(OneClickTradingModes)))
            {
                if (comboBox.SelectedItem.ToString() == LocalizeDictionary.GetLocalizedString("Strings", value.ToString()))
                {
                    // Re-picking the current mode raises nothing. This is also what happens when
                    // the Loaded handler selects the configured mode while _init is false.
                    if (value == Config.OneClickTrading)
                        break;

                    ChangingOctTradingModeEvent?.Invoke(value);
                    // The event fires first and the combobox is resynced afterwards. So if mode A
                    // is configured and the user picks B, the combobox shows B only if a
                    // subscriber updated Config. Otherwise it snaps back to A.
                    UpdateOctModeControl();
                    break;
                }
            }

            _init = false;
        }

        public void UpdateOctModeControl()
        {
            // SelectedItem is set by string value, which relies on the combobox items being these
            // localized strings.
            TradingModeCombobox.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", Config.OneClickTrading.ToString());
        }

        private void ToolBarControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // This is the initial sync once the control is loaded. The selection change it
            // triggers matches the configured mode, so no event is raised.
            UpdateOctModeControl();
        }
    }
}
