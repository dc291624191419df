/*
 * Holds a transaction's currency code and precision for display. Each time the precision is set,
 * it derives a format string from it using the shared currency helper.
 */
using System;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.AssetHistory.ViewModels
{
    public class AssetTransactionViewModel : ViewModelBase
    {
        private int _currencyPrecision;
        private string _currencyFormat;

        public string Currency { get; set; }

        public int CurrencyPrecision
        {
            get { return _currencyPrecision; }
            set
            {
                _currencyPrecision = value;

                // This replaces any format that was set directly, so a custom format must be
                // assigned after the precision for it to survive.
                CurrencyFormat = ZalraVo.Terminal.Common.BusinessObjects.Currency.GetFormatByPrecision(value);
            }
        }

        public String CurrencyFormat
        {
            get { return _currencyFormat; }
            set
            {
                if (_currencyFormat != value)
                {
                    _currencyFormat = value;
                }
            }
        }
    }
}
