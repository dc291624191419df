/*
 * Holds the settings that identify one algo chart request (symbol, bar period, price type and bar
 * count) as a value with field-by-field equality. Two helper checks tell whether a new set differs
 * from this one in exactly one field, period or bar count, and two update methods change those
 * fields in place. Because it is a struct, an update changes only the copy it is called on.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost
{
    public struct AlgoChartParams : System.IEquatable<AlgoChartParams>
    {
        public AlgoChartParams(string symbol, BarPeriod period, ChartPriceType priceType, int barsCount)
        {
            Symbol = symbol;
            Period = period;
            PriceType = priceType;
            BarsCount = barsCount;
        }

        public string Symbol { get; }
        public BarPeriod Period { get; private set; }
        public ChartPriceType PriceType { get; }
        public int BarsCount { get; private set; }

        public static bool operator ==(AlgoChartParams c1, AlgoChartParams c2) => c1.Equals(c2);
        public static bool operator !=(AlgoChartParams c1, AlgoChartParams c2) => !c1.Equals(c2);

        public override string ToString() => $"Symbol='{Symbol}', Period={Period}, PriceType={PriceType}, BarsCount={BarsCount}";

        /// <summary>
        /// Starts from 1 and XORs in each field's hash, skipping a null Symbol, so equal values
        /// always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1;

            if (Symbol != null)
                hashCode ^= Symbol.GetHashCode();
            hashCode ^= (Period + 1).GetHashCode();
            hashCode ^= (PriceType + 1).GetHashCode();
            hashCode ^= (BarsCount + 1).GetHashCode();

            return hashCode;
        }

        public override bool Equals(object obj)
        {
            // Null or any other type returns false.
            if (!(obj is AlgoChartParams))
                return false;

            return Equals((AlgoChartParams)obj);
        }

        /// <summary>
        /// Symbol uses ordinal string equality, so a null Symbol matches only another null.
        /// </summary>
        public bool Equals(AlgoChartParams other)
        {
            return other.Symbol == Symbol
                && other.Period == Period
                && other.PriceType == PriceType
                && other.BarsCount == BarsCount;
        }

        /// <summary>
        /// Returns false when the two sets are fully equal, since Period must differ.
        /// </summary>
        public bool IsOnlyPeriodDiffers(AlgoChartParams other) => other.Symbol == Symbol && other.PriceType == PriceType && other.BarsCount == BarsCount && other.Period != Period;
        public bool IsOnlyBarsCountDiffers(AlgoChartParams other) => other.Symbol == Symbol && other.Period == Period && other.PriceType == PriceType && other.BarsCount != BarsCount;

        /// <summary>
        /// Changing Period or BarsCount changes Equals and GetHashCode, so a copy stored as a
        /// dictionary key before the update no longer matches it.
        /// </summary>
        public void UpdatePeriod(BarPeriod period) => Period = period;
        public void UpdateBarsCount(int barsCount) => BarsCount = barsCount;
    }
}
