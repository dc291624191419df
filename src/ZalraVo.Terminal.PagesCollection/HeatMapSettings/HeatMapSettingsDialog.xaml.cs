/*
 * Edits the heat-map card settings. These are the panel scale from a slider, coloring on or off,
 * compact mode, and which price compact mode shows. The constructor keeps a reference to the
 * caller's profile, builds the controls, sets the title and seeds the controls through Init. OK
 * and Apply to all write only the slider scale into that same profile object. The other choices
 * are read from the properties, or passed through HeatMapApplyToAll_Click after the user confirms.
 * OK closes with DialogResult true. Apply to all leaves the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.HeatMapSettings
{
    /// <summary>
    /// Interaction logic for HeatMapSettingsDialog.xaml
    /// </summary>
    public partial class HeatMapSettingsDialog : Window
    {
        #region Events

        /// <summary>
        /// The arguments are the updated profile, compact mode, compact price and coloring mode, in
        /// that order.
        /// </summary>
        public event Action<SymbolProfile, bool, CompactModePrices, HeatMapColoringMode> HeatMapApplyToAll_Click;

        #endregion

        #region Properties

        private SymbolProfile _symbolProfile;

        /// <summary>
        /// Returns a new clone on every read, so changes made by the caller do not reach the
        /// profile this dialog edits.
        /// </summary>
        public  SymbolProfile        SymbolProfile       => (SymbolProfile)_symbolProfile.Clone();

        /// <summary>
        /// IsChecked is nullable, and both null and false map to Disabled.
        /// </summary>
        public  HeatMapColoringMode  HeatMapColoringMode => checkBoxHeatMapColoringEnabled.IsChecked == true ? HeatMapColoringMode.Enabled : HeatMapColoringMode.Disabled;

        /// <summary>
        /// Reads IsChecked through Value, which needs the box to hold true or false.
        /// </summary>
        public  bool                 IsCompactMode       => IsCompactModeCheckBox.IsChecked.Value;

        /// <summary>
        /// The radio buttons are tested in a fixed order. When none of the first three is checked,
        /// the result is BidAskAverage, for example when RbtnBidAskAverage is checked or when
        /// nothing is checked.
        /// </summary>
        public CompactModePrices CompactModePrice
        {
            get
            {
                if (RbtnBidAndAsk.IsChecked.Value)
                    return CompactModePrices.BidAndAsk;

                if (RbtnBid.IsChecked.Value)
                    return CompactModePrices.Bid;

                if (RbtnAsk.IsChecked.Value)
                    return CompactModePrices.Ask;

                return CompactModePrices.BidAskAverage;
            }
        }

        #endregion

        #region Constructor

        public HeatMapSettingsDialog(SymbolProfile symbolProfile, string displaySymbolName, bool isCompactMode, CompactModePrices compactModePrice, HeatMapColoringMode coloringMode)
        {
            _symbolProfile = symbolProfile;

            InitializeComponent();

            // The title is the symbol name, one space, then the localized card-settings text.
            Title = string.Format("{0} {1}", displaySymbolName, LocalizeDictionary.GetLocalizedString("Strings", "cardSettings", null));

            // Runs after InitializeComponent because it writes to the named controls, which exist
            // only from that point.
            Init(_symbolProfile, isCompactMode, compactModePrice, coloringMode);
        }

        #endregion

        #region Event's Handlers

        private void scaleSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated to an int before formatting, so 2.7 shows as 2.
            textScaleValue.Text = SymbolProfile.GetScaleAsString((int)scaleSlider.Value);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Tells a caller that used ShowDialog to read the new values. Save mutates the
            // caller's profile object directly.
            DialogResult = true;

            Save(_symbolProfile);

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves the profile untouched and DialogResult unset, so ShowDialog returns false.
            this.Close();
        }

        private void btnApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            var yesNoWindow = new YesNoDialog(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureSettingsToAllCards", null), LocalizeDictionary.GetLocalizedString("Strings", "warning", null), System.Drawing.SystemIcons.Question) { Owner = this };
            yesNoWindow.YesNoWindow.Width = 420;
            yesNoWindow.YesNoWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var yesNoResult = yesNoWindow.ShowDialog();
            if (yesNoResult == true)
            {
                // Saves first so that the event carries the updated scale. The dialog stays open
                // afterwards.
                Save(_symbolProfile);
                HeatMapApplyToAll_Click?.Invoke(_symbolProfile, IsCompactMode, CompactModePrice, HeatMapColoringMode);
            }
        }

        #endregion

        #region Private functions

        private void Init(SymbolProfile symbolProfile, bool isCompactMode, CompactModePrices compactModePrice, HeatMapColoringMode coloringMode)
        {
            // The handler is attached before Value is set, so later slider moves update the label.
            // The label is also set directly, because ValueChanged does not fire when the new
            // value equals the slider's current one.
            scaleSlider.ValueChanged += scaleSlider_ValueChanged;
            scaleSlider.Value = symbolProfile.HeatmapPanelScale;
            textScaleValue.Text = SymbolProfile.GetScaleAsString(symbolProfile.HeatmapPanelScale);

            checkBoxHeatMapColoringEnabled.IsChecked = coloringMode == HeatMapColoringMode.Enabled;

            IsCompactModeCheckBox.IsChecked = isCompactMode;

            // A value not listed here leaves every radio button unchecked, and CompactModePrice
            // then reads as BidAskAverage.
            switch (compactModePrice)
            {
                case CompactModePrices.BidAndAsk:
                    RbtnBidAndAsk.IsChecked = true;
                    break;

                case CompactModePrices.Bid:
                    RbtnBid.IsChecked = true;
                    break;

                case CompactModePrices.Ask:
                    RbtnAsk.IsChecked = true;
                    break;

                case CompactModePrices.BidAskAverage:
                    RbtnBidAskAverage.IsChecked = true;
                    break;
            }
        }

        private void Save(SymbolProfile symbolProfile)
        {
            // Only the scale goes into the profile. Coloring and compact settings leave the dialog
            // through its properties and the event.
            symbolProfile.HeatmapPanelScale = (int)scaleSlider.Value;
        }

        #endregion
    }
}
