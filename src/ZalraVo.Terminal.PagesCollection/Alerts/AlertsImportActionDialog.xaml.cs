/*
 * Asks the user what to do with an imported alert that duplicates an existing one, describing that
 * alert with the trading config's time kind and lot setting. Skip and Keep both each set their own
 * flag and DialogResult true. Cancel closes without a result, which leaves both flags false.
 * DoForAll mirrors the check box so the caller can reuse the choice.
 */
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    public partial class AlertsImportActionDialog
    {
        private Alert _model;
        private bool _skipSelected;
        private bool _keepBothSelected;
        private bool _doForAll;

        public bool SkipSelected
        {
            get { return _skipSelected; }
        }
        public bool KeepBothSelected
        {
            get { return _keepBothSelected; }
        }
        public bool DoForAll
        {
            get { return _doForAll; }
        }
        
        public AlertsImportActionDialog(Alert model)
        {
            InitializeComponent();
            _model = model;
            Init();
        }

        private void Init()
        {
            messageTextBlock.Text = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "alertsDuplicationStringFormat"),
                _model.ToFullAlertInfoString(Config.Instance.Trading.TradeTimeKind, Config.Instance.Trading.IsVolumeInLots));
            // The box starts unchecked because _doForAll is false on a new dialog.
            checkBoxDoForAll.IsChecked = _doForAll;
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            _skipSelected = true;
            DialogResult = true;
            Close();
        }

        private void btnKeepBoth_Click(object sender, RoutedEventArgs e)
        {
            _keepBothSelected = true;
            DialogResult = true;
            Close();
        }

        private void checkBoxDoForAll_Click(object sender, RoutedEventArgs e)
        {
            // The flag is re-read on every click, so the last state before closing wins.
            _doForAll = checkBoxDoForAll.IsChecked.Value;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
