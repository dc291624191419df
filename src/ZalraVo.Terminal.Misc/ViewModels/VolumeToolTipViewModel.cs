using System.Collections.Generic;
using System.Globalization;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Misc.ViewModels
{
    /// <summary>
    /// The tooltip of a volume box: the symbol's minimum, maximum and step, in lots or in units as
    /// the trading settings say. The rows are built anew on each get, so UpdateToolTip (after a
    /// symbol update or a language change) only has to raise them.
    /// </summary>
    public class VolumeToolTipViewModel : ViewModelBase
    {
        private readonly Symbol _symbol;
        private readonly AccountInfo _accountInfo;

        public VolumeToolTipViewModel(Symbol symbol, AccountInfo accountInfo, bool isAlgoHintRelevant)
        {
            _symbol = symbol;
            _accountInfo = accountInfo;
            IsAlgoHintRelevant = isAlgoHintRelevant;
        }

        /// <summary>
        /// Set for limit and stop-limit orders, whose volume a running algo may place in parts.
        /// </summary>
        public bool IsAlgoHintRelevant { get; }

        public List<ToolTipRow> Rows
        {
            get
            {
                var result = new List<ToolTipRow>();
                if (_symbol == null)
                    return result;

                var trading = Config.Instance.Trading;
                result.Add(CreateRow(trading.MinTradeAmountStringKey, _symbol.MinTradeVolume));
                result.Add(CreateRow(trading.MaxTradeAmountStringKey, _symbol.MaxTradeVolume));
                result.Add(CreateRow(trading.TradeAmountStepStringKey, _symbol.TradeAmountStep));
                if (_accountInfo != null && _accountInfo.AccountingType != AccountingType.Cash)
                    result.Add(new ToolTipRow { RowName = LocalizeDictionary.GetLocalizedString("Strings", "leverage"), RowValue = "1:" + _accountInfo.Leverage });

                return result;
            }
        }

        public void UpdateToolTip()
        {
            RaisePropertyChanged(nameof(Rows));
        }

        /// <summary>
        /// In lots the volume is divided by the contract size: 150000 with a contract of 100000
        /// shows as "1.5 Lots".
        /// </summary>
        private ToolTipRow CreateRow(string nameKey, double volume)
        {
            string value;
            if (Config.Instance.Trading.IsVolumeInLots && _symbol.ContractSize > 0)
            {
                var lots = volume / _symbol.ContractSize;
                value = lots.ToString(CultureInfo.InvariantCulture) + " " + LocalizeDictionary.GetLocalizedString("Strings", lots == 1 ? "lot" : "lots");
            }
            else
            {
                value = volume.ToString(CultureInfo.InvariantCulture);
            }

            return new ToolTipRow { RowName = LocalizeDictionary.GetLocalizedString("Strings", nameKey), RowValue = value };
        }
    }
}
