/*
 * A settings window that shows and edits one symbol profile. The constructor keeps the caller's
 * profile, builds the controls and fills them through Init. OK and confirmed Apply-to-all write
 * the control values back into that same instance through Save. Cancel writes nothing. The public
 * SymbolProfile property returns a Clone of the stored profile rather than the instance itself.
 */
using System;
using System.Windows;
using ZalraVo.Terminal.Settings.Profiles;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.OctSettings
{
    /// <summary>
    /// Interaction logic for OctSettingsDialog.xaml
    /// </summary>
    public partial class OctSettingsDialog : Window
    {
        private SymbolProfile _symbolProfile;

        public OctSettingsDialog(SymbolProfile symbolProfile, string displaySymbolName)
        {
            _symbolProfile = symbolProfile;

            InitializeComponent();

            Title = $"{displaySymbolName} {LocalizeDictionary.GetLocalizedString("Strings", "octSettings", null)}";

            Init(_symbolProfile);
        }

        public event Action<SymbolProfile> ApplyToAll_Click;

        public SymbolProfile SymbolProfile => (SymbolProfile)_symbolProfile.Clone();

        private void scaleSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            octSettings.textScaleValue.Text = SymbolProfile.GetScaleAsString((int)octSettings.scaleSlider.Value);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Save changes the constructor's profile object in place, so the caller sees the new
            // values without reading any property.
            this.DialogResult = true;
            Save(_symbolProfile);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is left unset here, so a modal ShowDialog call returns false and the
            // profile stays unchanged.
            this.Close();
        }

        private void btnApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new YesNoDialog(
                LocalizeDictionary.GetLocalizedString("Strings", "areYouSureSettingsToAllOct", null),
                LocalizeDictionary.GetLocalizedString("Strings", "warning", null),
                System.Drawing.SystemIcons.Question)
            { Owner = this };
            dialog.YesNoWindow.Width = 485;
            dialog.YesNoWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Only a Yes answer saves and raises ApplyToAll_Click. The dialog stays open, and a
            // later Cancel does not undo this save.
            if (dialog.ShowDialog() == true)
            {
                Save(_symbolProfile);
                ApplyToAll_Click?.Invoke(_symbolProfile);
            }
        }

        private void Init(SymbolProfile symbolProfile)
        {
            // The handler is attached before scaleSlider.Value is set below, so that assignment
            // can already update the scale text.
            octSettings.scaleSlider.ValueChanged += scaleSlider_ValueChanged;
            octSettings.VwapCheckBox.IsChecked = symbolProfile.IsVwapOn;
            octSettings.SlCheckBox.IsChecked = symbolProfile.IsStopLoss;
            octSettings.spinSL.Value = symbolProfile.StopLossValue;
            octSettings.TpCheckBox.IsChecked = symbolProfile.IsTakeProfit;
            octSettings.spinTP.Value = symbolProfile.TakeProfitValue;
            // Transparency always starts at 100 and is never read back in Save.
            octSettings.transparencySlider.Value = 100;
            octSettings.scaleSlider.Value = symbolProfile.Scale;
            octSettings.textScaleValue.Text = SymbolProfile.GetScaleAsString(symbolProfile.Scale);
        }

        private void Save(SymbolProfile symbolProfile)
        {
            // GetValueOrDefault turns an indeterminate (null) checkbox state into false.
            symbolProfile.IsVwapOn = octSettings.VwapCheckBox.IsChecked.GetValueOrDefault();
            symbolProfile.IsStopLoss = octSettings.SlCheckBox.IsChecked.GetValueOrDefault();
            symbolProfile.StopLossValue = octSettings.spinSL.Value;
            symbolProfile.IsTakeProfit = octSettings.TpCheckBox.IsChecked.GetValueOrDefault();
            symbolProfile.TakeProfitValue = octSettings.spinTP.Value;
            symbolProfile.Scale = (int)octSettings.scaleSlider.Value;
        }
    }
}
