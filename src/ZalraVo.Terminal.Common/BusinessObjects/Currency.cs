/*
 * Describes a currency by name, display precision, sort order, tax and type ids. It turns a
 * precision into a .NET fixed-point format string, "F" plus the digit count, used to print
 * amounts. State lives in private fields marked DataMember, so the data contract serializer reads
 * and writes those fields and skips the constructor, leaving absent members at null or zero. A
 * short built-in list of crypto codes gets five decimals by default, and every other code gets
 * two.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
using System.Linq;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class Currency
    {
        #region Private crypto settings

        private static readonly string[] _cryptoSymbols = { "BTC", "LTC", "NMC", "PPC" };
        private const int CashCryptoPrecision = 5;

        #endregion

        public const int RegularPrecision = 2;

        #region Volume format settings

        private const string CashCryptoVolumeFormat = "F5";
        private const string CashAnyVolumeFormat = "F2";

        #endregion

        public const int DefaultSortOrder = 1;

        [DataMember(Name = "Name")]
        private string _name;
        [DataMember(Name = "Description")]
        private string _description;
        [DataMember(Name = "SortOrder")]
        private int _sortOrder;
        [DataMember(Name = "Precision")]
        private int _precision;
        [DataMember(Name = "Tax")]
        private double _tax;
        [DataMember(Name = "TypeId")]
        private string _typeId;
        [DataMember(Name = "MappedTypeId")]
        private string _mappedTypeId;

        public static readonly Currency Default = new Currency();

        public string Name { get { return _name; } set { _name = value; } }
        /// <summary>
        /// Falls back to Name only when the field is null. The constructor sets an empty string, so
        /// the fallback applies only after Description is set to null or when a deserialized object
        /// lacks it.
        /// </summary>
        public string Description { get { return _description ?? Name; } set { _description = value; } }
        public int SortOrder { get { return _sortOrder; } set { _sortOrder = value; } }
        public int Precision { get { return _precision; } set { _precision = value; } }
        public double Tax { get { return _tax; } set { _tax = value; } }
        public string TypeId { get { return _typeId; } set { _typeId = value; } }
        public string MappedTypeId { get { return _mappedTypeId; } set { _mappedTypeId = value; } }

        public Currency()
        {
            Name = string.Empty;
            Description = string.Empty;
            SortOrder = DefaultSortOrder;
            Precision = RegularPrecision;
            Tax = 0;
            TypeId = CurrencyTypeRelatedExtensions.DefaultCurrencyType;
            MappedTypeId = CurrencyTypeRelatedExtensions.DefaultCurrencyType;
        }

        /// <summary>
        /// Copies the backing fields rather than the properties. A null description therefore stays
        /// null in the copy instead of being fixed to the current Name.
        /// </summary>
        public Currency Clone()
        {
            return new Currency
            {
                _name = _name,
                _description = _description,
                _sortOrder = _sortOrder,
                _precision = _precision,
                _tax = _tax,
                _typeId = _typeId,
                _mappedTypeId = _mappedTypeId
            };
        }

        public static string[] CryptoSymbols => _cryptoSymbols;

        public string GetFormat()
        {
            return GetFormatByPrecision(Precision);
        }

        /// <summary>
        /// Matches with case-sensitive string equality: "BTC" gives 5, while "btc" or null gives 2.
        /// </summary>
        public static int GetDefaultPrecisionByCurrency(string currency)
        {
            return CryptoSymbols.Contains(currency) ? CashCryptoPrecision : RegularPrecision;
        }

        /// <summary>
        /// Returns the same strings GetFormatByPrecision yields for the two default precisions,
        /// "F5" and "F2".
        /// </summary>
        public static string GetDefaultFormatByCurrency(string currency)
        {
            return CryptoSymbols.Contains(currency) ? CashCryptoVolumeFormat : CashAnyVolumeFormat;
        }

        public static string GetFormatByPrecision(int precision)
        {
            // Precision 3 gives "F3", which prints three digits after the decimal point.
            return $"F{precision}";
        }

        public static string CashVolumeToString(double volume, int currencyPrecision, bool isRoundUp)
        {
            var format = GetFormatByPrecision(currencyPrecision);

            // Formats with the invariant culture, so the decimal separator is always a dot: 1234.5
            // at precision 2 gives "1234.50".
            return volume.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
