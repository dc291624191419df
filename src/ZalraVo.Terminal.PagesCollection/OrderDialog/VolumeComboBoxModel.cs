/*
 * Keeps a trade volume for a volume combo box in two synced forms, a decimal and its text, and
 * keeps it within lower and upper limits and a step size taken from the current symbol in lot
 * units, unless custom limits override them. Callers set the symbol and limits through one of the
 * two update methods before assigning a volume, because the limits are read fresh on each
 * assignment. Entered text is checked by DecimalByStringRule and, if valid, passes to Volume,
 * which clamps it and writes the text back. Events report changes to the volume, the preset list
 * and the error state.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.Interfaces;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.Validators;
using ZalraVo.Terminal.PagesCollection.Extensions;

namespace ZalraVo.Terminal.PagesCollection.OrderDialog
{
    public class VolumeComboBoxModel : IVolumeComboBoxDataProvider
    {
        public VolumeComboBoxModel(Symbol symbol)
        {
            UpdateWithNewSymbol(symbol);
        }

        private Symbol _symbol;
        private decimal _volume;
        private string _volumeStr;
        private decimal[] _arDecimalVolume;
        private bool _isVolumeHasError;
        private bool _isAlwaysValid;
        private bool _isAlwaysDisabled;
        public event Action<decimal> VolumeChanged;
        public event Action ArVolumeChanged;
        public event Action IsVolumeHasErrorChanged;

        private bool _isEnabled = true;

        /// <summary>
        /// Custom limits are changed only when the ladder flag is set and the symbol is non-null;
        /// otherwise any custom limits set earlier stay in force for the new symbol.
        /// </summary>
        public void UpdateWithNewSymbol(Symbol symbol, bool isMinMaxTradeVolumeForLadder = false)
        {
            _symbol = symbol;

            // мал. мин. лота под предыдущий символ не подойдет тк скорее всего новый символ обозначает другую волатильность
            // non(isMinMaxTradeVolumeForLadder) - иначе значение заполняется в методе UpdateWithNewSymbolAndMinMaxVolumes()
            if (_symbol != null && isMinMaxTradeVolumeForLadder)
            {
                var customMinTradeVolume = _symbol.VolumeToLotQty((decimal)_symbol.MinTradeVolume);
                var customMaxTradeVolume = _symbol.VolumeToLotQty((decimal)_symbol.MaxTradeVolume);

                IsCustomMinTradeVolume = true;
                // If the symbol's minimum converts to 1 lot, the lower limit becomes 2.
                CustomMinTradeVolume = customMinTradeVolume * 2; //порог по умолч первые 2 объема. видимо костыль но ладно
                IsCustomMaxTradeVolume = true;
                CustomMaxTradeVolume = decimal.MaxValue; //заглушка тк нет доступа к первоначал значению.
            }
        }

        /// <summary>
        /// Both custom flags are reset first, so limits fall back to the new symbol's own unless
        /// the original amount needs them; isDisabledAndValid can only switch the always flags on,
        /// never off.
        /// </summary>
        public void UpdateWithNewSymbolAndMinMaxVolumes(Symbol newSymbol, bool isCustomMaxTradeVolume, decimal originalAmount, bool isDisabledAndValid = false)
        {
            _symbol = newSymbol;
            IsCustomMinTradeVolume = false;
            IsCustomMaxTradeVolume = false;

            if (isDisabledAndValid)
            {
                IsAlwaysDisabled = true;
                IsAlwaysValid = true;
            }

            if (_symbol != null)
            {
                var minTradeVolume = _symbol.VolumeToLotQty((decimal)_symbol.MinTradeVolume);
                var originalAmountInCurrentVolume = _symbol.VolumeToLotQty(originalAmount);

                // For example, a minimum of 10 lots and an original amount of 5 lots gives a lower
                // limit of 5, so the existing amount still passes validation.
                if (originalAmountInCurrentVolume < minTradeVolume)
                {
                    IsCustomMinTradeVolume = true;
                    CustomMinTradeVolume = originalAmountInCurrentVolume;
                }

                if (isCustomMaxTradeVolume)
                {
                    IsCustomMaxTradeVolume = true;
                    // The upper limit becomes the original amount, so the volume cannot be raised
                    // above it.
                    CustomMaxTradeVolume = originalAmountInCurrentVolume;
                }
            }
        }

        public decimal Volume
        {
            get => _volume;
            set
            {
                // The equality check stops the loop between Volume and VolumeStr; it also means an
                // unchanged value is not clamped again after the limits change.
                if (_volume == value) return;

                // The minimum is checked first, so if a custom minimum exceeds the maximum, the
                // result is the minimum. With no symbol, both limits are zero and every value
                // becomes 0.
                if (value < MinTradeVolume)
                {
                    _volume = MinTradeVolume;
                }
                else if (value > MaxTradeVolume)
                {
                    _volume = MaxTradeVolume;
                }
                else
                {
                    _volume = value;
                }

                // Writing the text back goes through the VolumeStr setter; the parsed value equals
                // _volume, so the nested Volume assignment returns at once.
                VolumeStr = _volume.ToString(CultureInfo.InvariantCulture);
                VolumeChanged?.Invoke(_volume);
            }
        }

        public string VolumeStr
        {
            get => _volumeStr;
            set
            {
                // Invalid text is still stored for display, while Volume keeps the last valid
                // value.
                if (_volumeStr == value) return;

                _volumeStr = value;
                // The error flag is cleared before Volume is set, so VolumeChanged handlers
                // already see a valid state.
                if (DecimalByStringRule.GetDecimalByString(value, MinTradeVolume, MaxTradeVolume, TradeAmountStep, out var outputDecimalByString, out var errorDecimalByString))
                {
                    IsVolumeHasError = false;
                    Volume = outputDecimalByString;
                }
                else
                {
                    IsVolumeHasError = true;
                }
            }
        }

        public decimal[] ArDecimalVolume
        {
            get => _arDecimalVolume;
            set
            {
                // There is no equality check, so every assignment raises ArVolumeChanged.
                _arDecimalVolume = value;
                ArVolumeChanged?.Invoke();
            }
        }
        /// <summary>
        /// Rebuilt from the decimal array on each read.
        /// </summary>
        public string[] ArVolume => _arDecimalVolume.GetStringArrayByDecimalArray();

        private decimal CustomMinTradeVolume { get; set; }
        private bool IsCustomMinTradeVolume { get; set; }
        /// <summary>
        /// Computed on each read, so a new symbol or custom flag takes effect at once. With no
        /// symbol, the result is zero.
        /// </summary>
        public decimal MinTradeVolume => IsCustomMinTradeVolume ? CustomMinTradeVolume : _symbol != null ? _symbol.VolumeToLotQty((decimal)_symbol.MinTradeVolume) : decimal.Zero;

        private decimal CustomMaxTradeVolume { get; set; }
        private bool IsCustomMaxTradeVolume { get; set; }
        public decimal MaxTradeVolume => IsCustomMaxTradeVolume ? CustomMaxTradeVolume : _symbol != null ? _symbol.VolumeToLotQty((decimal)_symbol.MaxTradeVolume) : decimal.Zero;

        public decimal TradeAmountStep => _symbol != null ? _symbol.VolumeToLotQty((decimal)_symbol.TradeAmountStep) : decimal.Zero;


        public bool IsVolumeHasError
        {
            // IsAlwaysValid hides the stored error without clearing it, so the error returns if
            // that flag is switched off.
            get => _isVolumeHasError && !IsAlwaysValid;
            set
            {
                if (_isVolumeHasError == value) return;

                _isVolumeHasError = value;
                IsVolumeHasErrorChanged?.Invoke();
            }
        }

        public bool IsAlwaysValid
        {
            get => _isAlwaysValid;
            set
            {
                if (_isAlwaysValid == value) return;

                _isAlwaysValid = value;
                // Raises the error event because switching this flag can change the error value
                // that IsVolumeHasError reports.
                IsVolumeHasErrorChanged?.Invoke();
            }
        }

        /// <summary>
        /// Neither of these flags raises an event when it changes.
        /// </summary>
        public bool IsEnabled { get => _isEnabled; set => _isEnabled = value; }
        public bool IsAlwaysDisabled { get => _isAlwaysDisabled; set => _isAlwaysDisabled = value; }
    }
}
