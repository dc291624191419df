/*
 * Wraps one Asset model for the WPF asset views. Most properties read and write the model directly
 * and raise change notifications for the display values built from it, such as decimal-rounded
 * volumes, rate strings and exposure percentages. UpdateFromModel is the main refresh path: it
 * copies a new Asset field by field in a fixed order, recomputes the exposure percentage from sums
 * the caller supplies, and redraws the three-part volume bar. Percentage-of-total values and the
 * maximum exposure are set from outside. Crypto details arrive in two steps: UpdateFromModel flags
 * a one-time request through its out parameter, and UpdateCryptoAssetInfo later creates or
 * refreshes the nested view model.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Assets.Interfaces;

namespace ZalraVo.Terminal.Assets.ViewModels
{
    /// <summary>
    /// Класс представляет собой модель активы, с которой работает ViewModel
    /// </summary>
    public class AssetViewModel : ViewModelBase<Asset>, IAssetInfoViewModel, IClipboardSupportable
    {
        /// <summary>
        /// Валюта актива
        /// </summary>
        public const string CurrencyPropertyName = "Currency";
        /// <summary>
        /// Валюта счета
        /// </summary>
        public const string DepositCurrencyPropertyName = "DepositCurrency";
        /// <summary>
        /// Backing value for DepositCurrencyInPercentage; it is held only here, not in the Asset
        /// model.
        /// </summary>
        private decimal _depositCurrencyInPercentage;

        /// <summary>
        /// Имя свойства, которое хранит курс
        /// </summary>
        public const string RatePropertyName = "Rate";
        /// <summary>
        /// Custom format with a long run of optional fractional digits, so RateAsString shows the
        /// rate with no trailing zeros and without cutting it to a short fixed precision; the
        /// invariant culture always gives a dot as separator.
        /// </summary>
        private const string rateFormat = "0.####################################################################################################";
        private const string rateRoundedFormat = "0.########";
        private const int rateRoundedDigits = 8;

        /// <summary>
        /// Имя свойства, которое хранит результат преобразования курса в строку без обрезки
        /// до реально значимых символов (разделённая на до 100 знаков)
        /// </summary>
        public const string RateAsStringPropertyName = "RateAsString";

        /// <summary>
        /// Имя свойства, которое хранит курс в виде десятичного числа
        /// </summary>
        public const string RateDecimalValuePropertyName = "RateDecimalValue";

        /// <summary>
        /// Имя свойства, которое хранит объём актива
        /// </summary>
        public const string VolumePropertyName = "Volume";

        #region Экспозиция

        /// <summary>
        /// Имя свойства, которое хранит абсолютное значение свойства экспозиция <see cref="DepositCurrencyAbs"/>
        /// </summary>
        public const string DepositCurrencyAbsPropertyName = "DepositCurrencyAbs";
        /// <summary>
        /// Имя свойства, которое хранит значение положительности экспозиции <see cref="DepositCurrencyIsPositive"/>
        /// </summary>
        public const string DepositCurrencyIsPositivePropertyName = "DepositCurrencyIsPositive";
        /// <summary>
        /// Имя свойства, которое хранит максимальное значение из всех абсолютных значений свойства экспозиция <see cref="MaxDepositCurrencyAbs"/>.
        /// Это свойство нужно для верной визуализации 2 диаграмм. 
        /// </summary>
        public const string MaxDepositCurrencyAbsPropertyName = "MaxDepositCurrencyAbs";
        /// <summary>
        /// Set from outside the class; this class only stores it and raises
        /// MaxDepositCurrencyAbsPropertyName when it changes.
        /// </summary>
        private double _maxDepositCurrencyAbs;

        #endregion

        /// <summary>
        /// Имя свойства, которое хранит объём актива, обрезанный до точности валюты
        /// </summary>
        public const string VolumeDecimalValuePropertyName = "VolumeDecimalValue";

        /// <summary>
        /// Инициализирует ViewModel
        /// </summary>
        /// <param name="model">Модель для работы ViewModel</param>
        public AssetViewModel(Asset model)
            : base(model)
        {
        }

        #region Asset model props

        /// <summary>
        /// Валюта актива
        /// </summary>
        public string Currency
        {
            get
            {
                return Model.Currency;
            }
            set
            {
                // Writes straight to the model; unlike most setters here, no equality check and no
                // change notification.
                Model.Currency = value;
            }
        }

        /// <summary>
        /// Описание валюты
        /// </summary>
        public string CurrencyDescription
        {
            get
            {
                return Model.CurrencyDescription;
            }
            set
            {
                if (Model.CurrencyDescription == value)
                    return;
                Model.CurrencyDescription = value;
                RaisePropertyChanged("CurrencyDescription");
            }
        }

        /// <summary>
        /// Точность отображения объёма валюты
        /// </summary>
        public int CurrencyPrecision
        {
            get
            {
                return Model.CurrencyPrecision;
            }
            set
            {
                if (Model.CurrencyPrecision == value)
                    return;
                Model.CurrencyPrecision = value;
                RaisePropertyChanged("CurrencyPrecision");
                // Each volume-derived value reads Model.CurrencyPrecision, so all four are
                // re-raised even though the volumes themselves did not change.
                RaisePropertyChanged(VolumeDecimalValuePropertyName);
                RaisePropertyChanged("CashVolumeDecimalValue");
                RaisePropertyChanged("LockedVolumeDecimalValue");
                RaisePropertyChanged("AvailableVolumeDecimalValue");
            }
        }

        public string CurrencyType
        {
            get
            {
                return Model.CurrencyType;
            }
            set
            {
                if (Model.CurrencyType == value)
                    return;
                // No notification is raised for CurrencyType.
                Model.CurrencyType = value;
            }
        }

        public string MappedCurrencyType
        {
            get
            {
                return Model.MappedCurrencyType;
            }
            set
            {
                if (Model.MappedCurrencyType == value)
                    return;
                Model.MappedCurrencyType = value;
                // IsCryptoInfoVisible is evaluated from the model on each read, so it is re-raised
                // for bindings to re-read it after the mapped type changes.
                RaisePropertyChanged(nameof(IsCryptoInfoVisible));
            }
        }

        #region Экспозиция

        /// <summary>
        /// Валюта акссета
        /// </summary>
        public double DepositCurrency
        {
            get
            {
                return Model.DepositCurrency;
            }
            set
            {
                if (Model.DepositCurrency == value)
                    return;
                Model.DepositCurrency = value;
                // The absolute value, sign flag and decimal form are all computed from
                // Model.DepositCurrency on read, so each is re-raised; DepositCurrencyInPercentage
                // is not recomputed here and needs UpdateDepositCurrencyInPercentage.
                RaisePropertyChanged(DepositCurrencyAbsPropertyName);
                RaisePropertyChanged(DepositCurrencyIsPositivePropertyName);
                RaisePropertyChanged(nameof(DepositCurrencyDecimalValue));
            }
        }

        /// <summary>
        /// Точность цены показателя Expo
        /// </summary>
        public int DepoCurrencyPrecision
        {
            get
            {
                return Model.DepoCurrencyPrecision;
            }
            set
            {
                if (Model.DepoCurrencyPrecision == value)
                    return;
                Model.DepoCurrencyPrecision = value;
                RaisePropertyChanged(nameof(DepoCurrencyPrecision));
                // DepositCurrencyDecimalValue is formatted with this precision, so it is re-raised
                // as well.
                this.RaisePropertyChanged(nameof(this.DepositCurrencyDecimalValue));
            }
        }

        /// <summary>
        /// Адаптированная строка, которая хранит экспозицию в виде строки, которую можно преобразовать в десятичное число decimal
        /// </summary>
        public decimal DepositCurrencyDecimalValue => this.Model.DepositCurrency.ToDecimalWithTrailingZeros(this.DepoCurrencyPrecision, true);

        /// <summary>
        /// Имя свойства, которое хранит значение, которое будет отображаться в подсказке диаграмм экспозиций
        /// </summary>
        public decimal DepositCurrencyInPercentage
        {
            get { return _depositCurrencyInPercentage; }
            set
            {
                if (_depositCurrencyInPercentage == value)
                    return;
                _depositCurrencyInPercentage = value;
                RaisePropertyChanged(nameof(DepositCurrencyInPercentage));
                // Both string forms are computed from the decimal on read, so they are raised
                // along with it.
                RaisePropertyChanged(nameof(DepositCurrencyInPercentageStr));
                RaisePropertyChanged("DepositCurrencyInPercentageFullStr");
            }
        }

        /// <summary>
        /// Shown in place of a number for any percentage strictly between 0 and 0.01, so a tiny
        /// non-zero share does not read as 0.00%. Example: 0.004 gives "&lt;0.01%", 0 gives
        /// "0.00%", 0.01 gives "0.01%".
        /// </summary>
        private static string LessThanOnePercent = "<0.01%";
        private static decimal OnePercent = 0.01M;
        public string DepositCurrencyInPercentageStr
        {
            get
            {
                // Negative values never take the short form and fall through to two-decimal
                // invariant formatting; 12.3 gives "12.30%".
                if (DepositCurrencyInPercentage > decimal.Zero && DepositCurrencyInPercentage < OnePercent)
                    return LessThanOnePercent;
                else
                    return DepositCurrencyInPercentage.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "%";
            }
        }

        public string DepositCurrencyInPercentageFullStr

        {
            get
            {
                // Longer-precision text for the diagram tooltip; RoundPercentageToolTipToString
                // picks the digit count.
                return RoundPercentageToolTipToString(DepositCurrencyInPercentage);
            }
        }

        /// <summary>
        /// Обновляет значение DepositCurrencyInPercentage
        /// </summary>
        public void UpdateDepositCurrencyInPercentage(double sumLong, double sumShort)
        {
            // A zero or positive exposure is taken as a share of sumLong, a negative one as a
            // share of sumShort; a zero sum yields 0 instead of a division. Example:
            // DepositCurrency 50 with sumLong 200 gives 25; DepositCurrency -30 with sumShort -120
            // gives 25. The double result is cast to decimal.
            if (DepositCurrency >= 0)
                DepositCurrencyInPercentage = sumLong != 0 ? (decimal)(DepositCurrency / sumLong * 100) : 0;
            else
                DepositCurrencyInPercentage = sumShort != 0 ? (decimal)(DepositCurrency / sumShort * 100) : 0;
        }

        #endregion

        /// <summary>
        /// Курс актива по отношению к валюте счёта
        /// </summary>
        public double Rate
        {
            get
            {
                return Model.Rate;
            }
            set
            {
                if (Model.Rate == value)
                    return;
                Model.Rate = value;
                // Rate, RateAsString and CashRateRoundedDecimalValue are not raised here; only
                // the decimal rate, CashRateAsString and the amount at the rate are.
                RaisePropertyChanged(RateDecimalValuePropertyName);
                RaisePropertyChanged(CashRateAsStringPropertyName);
                RaisePropertyChanged(AssetInCurrencyDecimalValuePropertyName);
            }
        }

        public double GraphWidth => 20;

        /// <summary>
        /// Курс в виде строки без обрезки до реально значимых символов
        /// </summary>
        public string RateAsString => Model.Rate.ToString(rateFormat, System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Курс в виде десятичного числа
        /// </summary>
        public decimal RateDecimalValue => (decimal)Model.Rate;

        /// <summary>
        /// Объём актива
        /// </summary>
        public double Volume
        {
            get
            {
                return Model.Volume;
            }
            set
            {
                // No equality check, so every assignment raises these three;
                // AssetInCurrencyDecimalValue is not among them and UpdateFromModel raises it
                // separately.
                Model.Volume = value;
                RaisePropertyChanged(VolumeDecimalValuePropertyName);
                RaisePropertyChanged(nameof(CashVolumeDecimalValue));
                RaisePropertyChanged(nameof(AvailableVolumeDecimalValue));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Задаёт абсолютное значение свойства DepositCurrency <see cref="DepositCurrencyAbsPropertyName"/>
        /// </summary>
        public double DepositCurrencyAbs
        {
            // Computed from the model on each read; the setter accepts and discards any value.
            get { return Math.Abs(Model.DepositCurrency); }
            set { }
        }

        /// <summary>
        /// Задаёт значение положительности поля DepositCurrency <see cref="DepositCurrencyIsPositivePropertyName"/>
        /// </summary>
        public bool DepositCurrencyIsPositive
        {
            // Zero counts as not positive here, while UpdateDepositCurrencyInPercentage puts zero
            // on the long side.
            get { return DepositCurrency > 0; }
        }

        /// <summary>
        /// Максимальное значение из всех абсолютных значений свойства <see cref="DepositCurrencyAbsPropertyName"/>
        /// </summary>
        public double MaxDepositCurrencyAbs
        {
            get
            {
                return _maxDepositCurrencyAbs;
            }
            set
            {
                if (_maxDepositCurrencyAbs == value)
                    return;
                _maxDepositCurrencyAbs = value;
                RaisePropertyChanged(MaxDepositCurrencyAbsPropertyName);
            }
        }

        /// <summary>
        /// Объём актива, обрезанный до точности валюты
        /// </summary>
        public decimal VolumeDecimalValue => ((double)RoundingTools.Floor((decimal)Model.Volume, Model.CurrencyPrecision)).ToDecimalDigitsMoreOrEqualDefinedRounded(Model.CurrencyPrecision, false);

        /// <summary>
        /// Обновляет все свойства из переданной модели <see cref="Asset"/>
        /// </summary>
        /// <param name="asset">Модель для обновления</param>
        /// <param name="maxAssetInCurrency">Максимальное значение из AssetinCurrency</param>
        /// <param name="sumLong">Локальная сумма Long экспозиций</param>
        /// <param name="sumShort">Локальная сумма Short экспозиций</param>
        public void UpdateFromModel(Asset asset, double maxAssetInCurrency, double sumLong, double sumShort, out bool isRequestCryptoInfo)
        {
            // The out parameter starts false and becomes true only in the crypto branch at the
            // end.
            isRequestCryptoInfo = false;

            if (asset is null)
                throw new ArgumentNullException("Parameter asset can't be null");

            // Fields are copied through the setters, so each setter raises whatever notifications
            // it defines; those with an equality check stay silent for unchanged values.
            Currency = asset.Currency;
            CurrencyDescription = asset.CurrencyDescription;
            CurrencyPrecision = asset.CurrencyPrecision;
            CurrencyType = asset.CurrencyType;
            MappedCurrencyType = asset.MappedCurrencyType;
            // DepositCurrency must be assigned before UpdateDepositCurrencyInPercentage, which
            // reads it to choose between the long and short sums.
            DepositCurrency = asset.DepositCurrency;
            DepoCurrencyPrecision = asset.DepoCurrencyPrecision;
            UpdateDepositCurrencyInPercentage(sumLong, sumShort);
            Rate = asset.Rate;
            Volume = asset.Volume;
            // The Volume setter does not raise this value, so it is raised here once both Rate and
            // Volume hold the new values.
            RaisePropertyChanged(AssetInCurrencyDecimalValuePropertyName);
            // LockedVolume is set before UpdateVolumeGraph because the bar widths use locked and
            // available volume.
            LockedVolume = asset.LockedVolume;

            UpdateVolumeGraph(maxAssetInCurrency);

            // _isCryptoInfoRequested makes the out flag true at most once per instance, on the
            // first update whose asset is a crypto asset; later updates leave it false.
            if (asset.IsCryptoAsset() && !_isCryptoInfoRequested)
            {
                _isCryptoInfoRequested = true;
                isRequestCryptoInfo = true;
            }
        }

        /// <summary>
        /// Splits the bar into three star-sized columns: the filled part scales this row's
        /// AssetInCurrency against maxAssetInCurrency, divided between available and locked volume
        /// by their value at Rate, and the transparent column takes the rest of 100.
        /// </summary>
        private void UpdateVolumeGraph(double maxAssetInCurrency)
        {
            double available = 0;
            double locked = 0;
            double transparent = 100;

            // With a zero maximum or a non-positive AssetInCurrency the bar stays fully
            // transparent, as 0, 0 and 100.
            if (maxAssetInCurrency != 0 && AssetInCurrency > 0)
            {
                double percentage = AssetInCurrency / maxAssetInCurrency * 100;
                // Example: maxAssetInCurrency 200, AssetInCurrency 100, Rate 2, AvailableVolume
                // 30, LockedVolume 20 gives percentage 50, available 30*2/100*50 = 30, locked
                // 20*2/100*50 = 20, transparent 50.
                available = AvailableVolume * Rate / AssetInCurrency * percentage;
                locked = LockedVolume * Rate / AssetInCurrency * percentage;

                transparent = 100 - available - locked;

                // Clamped at zero because GridLength rejects negative lengths, which the
                // subtraction yields when available plus locked exceed 100.
                if (transparent < 0)
                    transparent = 0;
            }

            BlueRectLength = new GridLength(available, GridUnitType.Star);
            RedRectLength = new GridLength(locked, GridUnitType.Star);
            TransparentRectLength = new GridLength(transparent, GridUnitType.Star);

            // The three lengths are auto-properties without notification, so they and the tooltip
            // are raised here explicitly.
            RaisePropertyChanged(nameof(BlueRectLength));
            RaisePropertyChanged(nameof(RedRectLength));
            RaisePropertyChanged(nameof(TransparentRectLength));
            RaisePropertyChanged(nameof(GraphColumnToolTip));
        }

        /// <summary>
        /// Цвет актива
        /// </summary>
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (_color == value)
                    return;
                _color = value;
                RaisePropertyChanged("Color");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Forwards the language change to the nested crypto view model when it exists.
        /// </summary>
        public void UpdateLanguage()
        {
            if (CryptoAssetInfoViewModel is not null)
                CryptoAssetInfoViewModel.UpdateLanguage();
        }

        /// <summary>
        /// Возвращает имя актива, описание, объём, курс, обменного курса, разделённые знаком табуляции
        /// </summary>
        /// <returns>Строка из имени актива, описания, объёма, курса</returns>
        public string ToClipboardString()
        {
            // Five tab-separated columns: currency, description, volume, rate and exposure; the
            // decimals are appended with the current culture's formatting.
            StringBuilder sb = new StringBuilder();
            sb.Append(Currency);
            sb.Append("\t");
            sb.Append(CurrencyDescription);
            sb.Append("\t");
            sb.Append(VolumeDecimalValue);
            sb.Append("\t");
            sb.Append(RateDecimalValue);
            sb.Append("\t");
            sb.Append(DepositCurrencyDecimalValue);

            return sb.ToString();
        }

        /// <summary>
        /// Ten tab-separated columns for the cash grid; null rate or amount values append nothing
        /// and unset percentage strings are empty, so the tab still marks an empty column.
        /// </summary>
        public string CashAssetToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Currency);
            sb.Append("\t");
            sb.Append(CurrencyDescription);
            sb.Append("\t");
            sb.Append(CashVolumeDecimalValue);
            sb.Append("\t");
            sb.Append(LockedVolumeDecimalValue);
            sb.Append("\t");
            sb.Append(AvailableVolumeDecimalValue);
            sb.Append("\t");
            sb.Append(CashRateRoundedDecimalValue);
            sb.Append("\t");
            sb.Append(AssetInCurrencyDecimalValue);
            sb.Append("\t");
            sb.Append(TotalVolumeInPercentageStr);
            sb.Append("\t");
            sb.Append(LockedVolumeInPercentageStr);
            sb.Append("\t");
            sb.Append(AvailableVolumeInPercentageStr);
            return sb.ToString();
        }

        #endregion Methods

        /// <summary>
        /// Unlike VolumeDecimalValue, this goes straight from the double volume to the extension
        /// without the RoundingTools.Floor step.
        /// </summary>
        public decimal CashVolumeDecimalValue { get { return Model.Volume.ToDecimalDigitsMoreOrEqualDefined(Model.CurrencyPrecision); } }

        public double LockedVolume
        {
            get { return Model.LockedVolume; }
            set
            {
                // Available volume is read from the model before and after the change, and its
                // notifications are raised only when the two differ; this comparison runs even
                // when LockedVolume itself is unchanged.
                double prevAvailable = AvailableVolume;

                if (Model.LockedVolume != value)
                {
                    Model.LockedVolume = value;
                    RaisePropertyChanged(nameof(LockedVolume));
                    RaisePropertyChanged(nameof(LockedVolumeDecimalValue));
                }

                if (prevAvailable != AvailableVolume)
                {
                    RaisePropertyChanged(nameof(AvailableVolumeDecimalValue));
                    RaisePropertyChanged(nameof(AvailableVolume));
                }
            }
        }

        /// <summary>
        /// Locked volume passes true to the extension, while VolumeDecimalValue and
        /// AvailableVolumeDecimalValue pass false.
        /// </summary>
        public decimal LockedVolumeDecimalValue { get { return LockedVolume.ToDecimalDigitsMoreOrEqualDefinedRounded(Model.CurrencyPrecision, true); } }
        public double AvailableVolume { get { return Model.AvailableVolume; } }
        public decimal AvailableVolumeDecimalValue { get { return AvailableVolume.ToDecimalDigitsMoreOrEqualDefinedRounded(Model.CurrencyPrecision, false); } }

        /// <summary>
        /// Empty for a zero or negative rate, so the cell is blank instead of 0.
        /// CashRateRoundedDecimalValue below follows the same rule, returning null, and otherwise
        /// rounds with Math.Round's default to-even midpoint rule at rateRoundedDigits places, so
        /// 0.123456789 becomes 0.12345679.
        /// </summary>
        public string CashRateAsString => Model.Rate > 0 ? RateAsString : string.Empty;

        /// <summary>
        /// Адаптированная строка, которая хранит курс в виде строки, которую можно преобразовать в десятичное число decimal
        /// </summary>
        public decimal? CashRateRoundedDecimalValue => Model.Rate > 0 ? Math.Round((decimal)Model.Rate, rateRoundedDigits) : (decimal?)null;

        public double AssetInCurrency => Model.AssetInCurrency;

        /// <summary>
        /// Converts AssetInCurrency to decimal and floors it with RoundingTools at
        /// RateToAssetPrecision.
        /// </summary>
        internal decimal AssetInCurrencyRounded => RoundingTools.Floor((decimal)AssetInCurrency, RateToAssetPrecision);

        public int RateToAssetPrecision
        {
            get
            {
                return Model.RateToAssetPrecision;
            }
            set
            {
                if (Model.RateToAssetPrecision == value)
                    return;
                Model.RateToAssetPrecision = value;
                // AssetInCurrencyDecimalValue uses this precision twice, in the floor and in the
                // final formatting, so it is re-raised.
                RaisePropertyChanged(AssetInCurrencyDecimalValuePropertyName);
            }
        }

        public string RateToAsset
        {
            get
            {
                return Model.RateToAsset;
            }
            set
            {
                // No equality check, so every assignment notifies.
                Model.RateToAsset = value;
                RaisePropertyChanged(nameof(RateToAsset));
            }
        }

        /// <summary>
        /// Имя свойства, которое хранит округлённое реально значимое значение
        /// </summary>
        public const string CashRateAsStringPropertyName = "CashRateAsString";
        /// <summary>
        /// Имя свойства, которое хранит округлённое реально значимое значение
        /// </summary>
        public const string CashRateRoundedDecimalValuePropertyName = "CashRateRoundedDecimalValue";

        /// <summary>
        /// Имя свойства, которое возвращает еквивалент объёму актива по текущему рынку
        /// </summary>
        public const string AssetInCurrencyPropertyName = "AssetInCurrency";
        /// <summary>
        /// Имя свойства, которое возвращает округлённое реально значимое значение
        /// </summary>
        public const string AssetInCurrencyDecimalValuePropertyName = "AssetInCurrencyDecimalValue";

        /// <summary>
        /// Null for a non-positive rate, like CashRateRoundedDecimalValue, so the amount cell is
        /// blank when there is no rate.
        /// </summary>
        public decimal? AssetInCurrencyDecimalValue => Model.Rate > 0 ? AssetInCurrencyRounded.ToDecimalDigitsMoreOrEqualDefinedRounded(RateToAssetPrecision, false) : (decimal?)null;

        /// <summary>
        /// Shares of the totals are pushed in from outside; null means not set yet and shows as
        /// empty text.
        /// </summary>
        private decimal? _totalVolumeInPercentageDecimalValue;
        private decimal? _lockedVolumeInPercentageDecimalValue;
        private decimal? _availableVolumeInPercentageDecimalValue;

        public decimal? TotalVolumeInPercentageDecimalValue
        {
            get { return _totalVolumeInPercentageDecimalValue; }
            set
            {
                if (_totalVolumeInPercentageDecimalValue == value)
                    return;
                _totalVolumeInPercentageDecimalValue = value;
                // Only the two string forms are raised, not TotalVolumeInPercentageDecimalValue
                // itself.
                RaisePropertyChanged(nameof(TotalVolumeInPercentageStr));
                RaisePropertyChanged(nameof(TotalVolumeInPercentageFullStr));
            }
        }

        public string TotalVolumeInPercentageStr
        {
            get
            {
                if (!TotalVolumeInPercentageDecimalValue.HasValue)
                    return string.Empty;
                // Same rule as DepositCurrencyInPercentageStr: values strictly between 0 and 0.01
                // read "<0.01%", others print with two decimals.
                if (TotalVolumeInPercentageDecimalValue.Value > decimal.Zero && TotalVolumeInPercentageDecimalValue.Value < OnePercent)
                    return LessThanOnePercent;
                else
                    return TotalVolumeInPercentageDecimalValue.Value.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "%";
            }
        }

        public string TotalVolumeInPercentageFullStr
        {
            get
            {
                if (!TotalVolumeInPercentageDecimalValue.HasValue)
                    return string.Empty;
                return RoundPercentageToolTipToString(TotalVolumeInPercentageDecimalValue.Value);
            }
        }

        public decimal? LockedVolumeInPercentageDecimalValue
        {
            get { return _lockedVolumeInPercentageDecimalValue; }
            set
            {
                if (_lockedVolumeInPercentageDecimalValue == value)
                    return;
                _lockedVolumeInPercentageDecimalValue = value;
                RaisePropertyChanged(nameof(LockedVolumeInPercentageStr));
                RaisePropertyChanged(nameof(LockedVolumeInPercentageFullStr));
            }
        }


        /// <summary>
        /// Same empty, "&lt;0.01%" and two-decimal rules as TotalVolumeInPercentageStr.
        /// </summary>
        public string LockedVolumeInPercentageStr
        {
            get
            {
                if (!LockedVolumeInPercentageDecimalValue.HasValue)
                    return string.Empty;
                if (LockedVolumeInPercentageDecimalValue.Value > decimal.Zero && LockedVolumeInPercentageDecimalValue.Value < OnePercent)
                    return LessThanOnePercent;
                else
                    return LockedVolumeInPercentageDecimalValue.Value.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "%";
            }
        }

        public string LockedVolumeInPercentageFullStr
        {
            get
            {
                if (!LockedVolumeInPercentageDecimalValue.HasValue)
                    return string.Empty;
                return RoundPercentageToolTipToString(LockedVolumeInPercentageDecimalValue.Value);
            }
        }

        public decimal? AvailableVolumeInPercentageDecimalValue
        {
            get { return _availableVolumeInPercentageDecimalValue; }
            set
            {
                if (_availableVolumeInPercentageDecimalValue == value)
                    return;
                _availableVolumeInPercentageDecimalValue = value;
                RaisePropertyChanged(nameof(AvailableVolumeInPercentageStr));
                RaisePropertyChanged(nameof(AvailableVolumeInPercentageFullStr));
            }
        }

        /// <summary>
        /// Same empty, "&lt;0.01%" and two-decimal rules as TotalVolumeInPercentageStr.
        /// </summary>
        public string AvailableVolumeInPercentageStr
        {
            get
            {
                if (!AvailableVolumeInPercentageDecimalValue.HasValue)
                    return string.Empty;
                if (AvailableVolumeInPercentageDecimalValue.Value > decimal.Zero && AvailableVolumeInPercentageDecimalValue.Value < OnePercent)
                    return LessThanOnePercent;
                else
                    return AvailableVolumeInPercentageDecimalValue.Value.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "%";
            }
        }

        public string AvailableVolumeInPercentageFullStr
        {
            get
            {
                if (!AvailableVolumeInPercentageDecimalValue.HasValue)
                    return string.Empty;
                return RoundPercentageToolTipToString(AvailableVolumeInPercentageDecimalValue.Value);
            }
        }

        /// <summary>
        /// Prints at least five decimals, and more for very small values, so tiny shares stay
        /// readable in the tooltip.
        /// </summary>
        private static string RoundPercentageToolTipToString(decimal value)
        {
            // The digit count grows with leading zeros: 0.0000123 has log10 about -4.91, so
            // (int)5.91 is 5, plus 1 gives 6, printed as "0.000012%"; for values above 1 the
            // result is at most 1.
            var precicion = (int)(1 - Math.Log10((double)value)) + 1;
            // The floor of five means every value of 0.001 or more prints with five decimals, so
            // 50 gives "50.00000%".
            precicion = Math.Max(precicion, 5);
            return value.ToString("F" + precicion, System.Globalization.CultureInfo.InvariantCulture) + "%";
        }

        #region для графиков по объёму актива

        /// <summary>
        /// The three star lengths are the bar columns filled by UpdateVolumeGraph; assigning them
        /// directly raises nothing.
        /// </summary>
        public System.Windows.GridLength BlueRectLength { get; set; }

        public System.Windows.GridLength RedRectLength { get; set; }

        public System.Windows.GridLength TransparentRectLength { get; set; }

        /// <summary>
        /// Set from outside with no notification, so the tooltip picks up a new total only when
        /// GraphColumnToolTip is raised.
        /// </summary>
        public decimal TotalAssetSumInCurrency { get; set; }

        /// <summary>
        /// Builds three lines (total, locked and available) with labels from the "Strings"
        /// localization dictionary; each percentage part is left out when its divisor is zero.
        /// </summary>
        public string GraphColumnToolTip
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(string.Format("{0}: {1}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "assetAmount", null), CashVolumeDecimalValue));
                if (TotalAssetSumInCurrency != 0)
                {
                    // The share of the total uses AssetInCurrency, the value at the rate, while
                    // the locked and available shares below use CashVolumeDecimalValue, the
                    // volume. Example: cash volume 10 with locked 2.5 gives "(25.00% ...)".
                    var volumePercent = (decimal)AssetInCurrency / TotalAssetSumInCurrency * 100;
                    sb.Append(string.Format(" ({0:F2}% {1})", volumePercent, WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ofTotal", null)));
                }
                sb.Append(Environment.NewLine);

                sb.Append(string.Format("{0}: {1}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "lockedAmount", null), LockedVolumeDecimalValue));
                if (CashVolumeDecimalValue != 0)
                {
                    var lockedVolumePercent = LockedVolumeDecimalValue / CashVolumeDecimalValue * 100;
                    // string.Format without a culture uses the current one; N2 and n2 also insert
                    // group separators, unlike F2 on the total line.
                    sb.Append(string.Format(" ({0:N2}% {1})", lockedVolumePercent, WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ofAssetAmount", null)));
                }
                sb.Append(Environment.NewLine);

                sb.Append(string.Format("{0}: {1}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "availableAmount", null), AvailableVolumeDecimalValue));
                if (CashVolumeDecimalValue != 0)
                {
                    var availableVolumePercent = AvailableVolumeDecimalValue / CashVolumeDecimalValue * 100;
                    sb.Append(string.Format(" ({0:n2}% {1})", availableVolumePercent, WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ofAssetAmount", null)));
                }

                return sb.ToString();
            }
        }

        #endregion

        private Color _color;

        #region Crypto info

        /// <summary>
        /// True only once UpdateCryptoAssetInfo has created the nested view model and the model
        /// reports a crypto asset.
        /// </summary>
        public bool IsCryptoInfoVisible => CryptoAssetInfoViewModel is not null && Model.IsCryptoAsset();
        public CryptoAssetInfoViewModel CryptoAssetInfoViewModel { get; private set; }
        /// <summary>
        /// Set by UpdateFromModel and never cleared, so the crypto request flag is handed out once
        /// per instance.
        /// </summary>
        private bool _isCryptoInfoRequested;

        public void UpdateCryptoAssetInfo(CryptoAsset cryptoAsset)
        {
            // A null crypto asset leaves any existing nested view model unchanged.
            if (cryptoAsset is null)
                return;

            // An existing nested view model receives the new model through the
            // ViewModelBase<CryptoAsset>.Model setter instead of being recreated;
            // IsCryptoInfoVisible is not re-raised on this path.
            if (CryptoAssetInfoViewModel is not null)
            {
                ((ViewModelBase<CryptoAsset>)CryptoAssetInfoViewModel).Model = cryptoAsset;
                return;
            }

            // The first arrival creates the view model, which can switch IsCryptoInfoVisible to
            // true, so that property is raised.
            CryptoAssetInfoViewModel = new(cryptoAsset);
            this.RaisePropertyChanged(nameof(IsCryptoInfoVisible));
        }

        #endregion
    }
}
