/*
 * Stores per-symbol display and trading settings as a data contract: visibility, a VWAP flag,
 * stop-loss and take-profit flags with their values, and two scales. Most values are nullable
 * fields whose getters substitute a constant default when unset, so entries missing from saved
 * data read as defaults. Both scales are kept within -5 to 5 on write and on read, and
 * GetScaleAsString turns a scale into a percentage label. Clone copies the raw fields, so unset
 * values stay unset. UpdateSettings copies resolved values, so unset ones become explicit
 * defaults.
 */
using System;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Settings.Profiles
{
    [DataContract(Name = "Symbol", Namespace = "ZalraVo.Terminal")]
    public class SymbolProfile : ICloneable, ISymbolProfile
    {
        // default values
        public const bool DefaultIsVwapOn = false;
        public const bool DefaultIsStopLoss = false;
        public static readonly decimal DefaultStopLossValue = 0;
        public const bool DefaultIsTakeProfit = false;
        public static readonly decimal DefaultTakeProfitValue = 0;
        public const int DefaultScale = 0;
        /// <summary>
        /// Scale bounds. GetScaleAsString shows each step as 10 percent, so this range spans -50%
        /// to +50%.
        /// </summary>
        public const int MinScale = -5;
        public const int MaxScale = 5;
        public const int DefaultTransparency = 100;

        // properties

        [DataMember(Name = "SymbolName", Order = 0)]
        private string _symbolName;
        [DataMember(Name = "IsVisible", Order = 1)]
        private bool _isVisible;
        [DataMember(Name = "IsVwapOn", Order = 2)]
        private bool? _isVwapOn;
        [DataMember(Name = "IsStopLoss", Order = 3)]
        private bool? _isStopLoss;
        [DataMember(Name = "StopLossValue", Order = 4)]
        private decimal? _stopLossValue;
        [DataMember(Name = "IsTakeProfit", Order = 5)]
        private bool? _isTakeProfit;
        [DataMember(Name = "TakeProfitValue", Order = 6)]
        private decimal? _takeProfitValue;
        [DataMember(Name = "Scale", Order = 7)]
        private int? _scale;
        [DataMember(Name = "HeatmapPanelScale", Order = 8)]
        private int? _heatmapPanelScale;

        public string UniqueSymbolName
        {
            get => _symbolName;
            set => _symbolName = value;
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => _isVisible = value;
        }

        public bool IsVwapOn
        {
            get => _isVwapOn ?? DefaultIsVwapOn;
            set => _isVwapOn = value;
        }

        /// <summary>
        /// True only when the symbol is visible and VWAP is on, whether VWAP was set explicitly or
        /// comes from the default.
        /// </summary>
        public bool IsL2Require => IsVisible && IsVwapOn;

        public bool IsStopLoss
        {
            get => _isStopLoss ?? DefaultIsStopLoss;
            set => _isStopLoss = value;
        }

        public decimal StopLossValue
        {
            get => _stopLossValue ?? DefaultStopLossValue;
            set => _stopLossValue = value;
        }

        public bool IsTakeProfit
        {
            get => _isTakeProfit ?? DefaultIsTakeProfit;
            set => _isTakeProfit = value;
        }

        public decimal TakeProfitValue
        {
            get => _takeProfitValue ?? DefaultTakeProfitValue;
            set => _takeProfitValue = value;
        }

        public int Scale
        {
            get
            {
                // An unset scale becomes 0, and a saved out-of-range value is clamped and written
                // back; for example, a stored 8 reads as 5 and stays 5.
                if (!_scale.HasValue)
                    _scale = DefaultScale;
                else
                {
                    if (_scale < MinScale)
                        _scale = MinScale;
                    else if (_scale > MaxScale)
                        _scale = MaxScale;
                }
                return _scale.Value;
            }
            set
            {
                // Clamped on write too, so -9 is stored as -5.
                if (value < MinScale)
                    _scale = MinScale;
                else if (value > MaxScale)
                    _scale = MaxScale;
                else
                    _scale = value;
            }
        }

        /// <summary>
        /// Same default and bounds as Scale, but kept in its own field and serialized separately.
        /// </summary>
        public int HeatmapPanelScale
        {
            get
            {
                if (!_heatmapPanelScale.HasValue)
                    _heatmapPanelScale = DefaultScale;
                else
                {
                    if (_heatmapPanelScale < MinScale)
                        _heatmapPanelScale = MinScale;
                    else if (_heatmapPanelScale > MaxScale)
                        _heatmapPanelScale = MaxScale;
                }
                return _heatmapPanelScale.Value;
            }
            set
            {
                if (value < MinScale)
                    _heatmapPanelScale = MinScale;
                else if (value > MaxScale)
                    _heatmapPanelScale = MaxScale;
                else
                    _heatmapPanelScale = value;
            }
        }

        /// <summary>
        /// Copies the backing fields, not the properties, so unset values stay null in the clone;
        /// every field is a string or value type, so the copy shares nothing mutable.
        /// </summary>
        public object Clone()
        {
            return new SymbolProfile
            {
                _symbolName = _symbolName,
                _isVisible = _isVisible,
                _isVwapOn = _isVwapOn,
                _isStopLoss = _isStopLoss,
                _stopLossValue = _stopLossValue,
                _isTakeProfit = _isTakeProfit,
                _takeProfitValue = _takeProfitValue,
                _scale = _scale,
                _heatmapPanelScale = _heatmapPanelScale
            };
        }

        /// <summary>
        /// Copies settings only, leaving the name and visibility alone. Reading newItem's scale
        /// getters can clamp or default its own fields and write them back into newItem.
        /// </summary>
        public void UpdateSettings(SymbolProfile newItem)
        {
            IsVwapOn = newItem.IsVwapOn;
            IsStopLoss = newItem.IsStopLoss;
            StopLossValue = newItem.StopLossValue;
            IsTakeProfit = newItem.IsTakeProfit;
            TakeProfitValue = newItem.TakeProfitValue;
            Scale = newItem.Scale;
            HeatmapPanelScale = newItem.HeatmapPanelScale;
        }

        /// <summary>
        /// For example, 0 gives the localized "normal" string from the Strings dictionary, -3 gives
        /// -30% with the sign coming from the number, and 2 gives +20%. The input is not clamped,
        /// so 7 gives +70%.
        /// </summary>
        public static string GetScaleAsString(int inputScale)
        {
            if (inputScale == 0)
                return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "normal");
            if (inputScale < 0)
                return $"{inputScale * 10}{"%"}";
            return $"{"+"}{inputScale * 10}{"%"}";
        }
    }
}
