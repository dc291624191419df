/*
 * Each Update method stores its piece and calls UpdateToolTip, which only raises Rows; the Rows
 * getter then rebuilds the list in a fixed order: login, server name, server address, account
 * type, then leverage and balance, then used overdraft. The pieces arrive separately, so the
 * tooltip can show a partial list until all are known.
 */
using System.Collections.Generic;
using System.Globalization;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Misc.ViewModels
{
    /// <summary>
    /// The tooltip of the current account in the navigator. Each update keeps its part and raises
    /// the rows, which are built anew in the current language on each get.
    /// </summary>
    public class AccountInfoToolTipViewModel : ViewModelBase
    {
        private string _login;
        private string _serverAddress;
        private string _tradeServerName;
        private AccountInfo _accountInfo;
        private decimal? _usedOverdraft;

        public List<ToolTipRow> Rows
        {
            get
            {
                var result = new List<ToolTipRow>();
                AddRow(result, "login", _login);
                AddRow(result, "serverName", _tradeServerName);
                AddRow(result, "serverAddress", _serverAddress);
                // The account-type name key is the AccountingType name in lower case.
                if (_accountInfo != null)
                {
                    AddRow(result, "accountType", LocalizeDictionary.GetLocalizedString("Strings", _accountInfo.AccountingType.ToString().ToLowerInvariant()));
                    // Cash accounts show only their type, with no leverage or balance rows.
                    if (_accountInfo.AccountingType != AccountingType.Cash)
                    {
                        AddRow(result, "leverage", "1:" + _accountInfo.Leverage);
                        // The balance uses the currency's precision: 1234.5 with precision 2 gives
                        // "1234.50" followed by the currency.
                        AddRow(result, "balance", _accountInfo.Balance.ToString("F" + _accountInfo.BalanceCurrencyPrecision, CultureInfo.InvariantCulture) + " " + _accountInfo.BalanceCurrency);
                    }
                }
                // This row does not need account info; without it the currency part is empty.
                if (_usedOverdraft.HasValue)
                    AddRow(result, "usedOverdraft", _usedOverdraft.Value.ToString(CultureInfo.InvariantCulture) + " " + _accountInfo?.OverdraftCurrency);

                return result;
            }
        }

        public void UpdateLogin(string login, string serverAddress)
        {
            _login = login;
            _serverAddress = serverAddress;
            UpdateToolTip();
        }

        public void UpdateAccountInfo(AccountInfo accountInfo)
        {
            _accountInfo = accountInfo;
            UpdateToolTip();
        }

        public void UpdateTradeServerName(string tradeServerName)
        {
            _tradeServerName = tradeServerName;
            UpdateToolTip();
        }

        public void UpdateUsedOverdraft(decimal? usedOverdraft)
        {
            _usedOverdraft = usedOverdraft;
            UpdateToolTip();
        }

        /// <summary>
        /// Calling this alone rebuilds the rows in the current language, since they are localized
        /// on each get.
        /// </summary>
        public void UpdateToolTip()
        {
            RaisePropertyChanged(nameof(Rows));
        }

        /// <summary>
        /// A part not known yet gives no row.
        /// </summary>
        private static void AddRow(List<ToolTipRow> rows, string nameKey, string value)
        {
            if (!string.IsNullOrEmpty(value))
                rows.Add(new ToolTipRow { RowName = LocalizeDictionary.GetLocalizedString("Strings", nameKey), RowValue = value });
        }
    }
}
