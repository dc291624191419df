/*
 * Holds one bar's time, open, high, low, close, volume and trade volume as settable properties,
 * and can start a bar from a single price, print it with Time read as DateTime ticks, or copy it
 * through Clone.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common
{
    /// <summary>
    /// Represents data on minute/hour basis
    /// </summary>
    public class EasyBar : INotifyPropertyChanged, System.ICloneable
    {
        public EasyBar()
        {
        }

        /// <summary>
        /// Starts a bar from one price: price 10.5 sets Open, Close, Low and High to 10.5, Volume
        /// to 0 and TradeVolume to NaN, while the parameterless constructor leaves TradeVolume at
        /// 0.
        /// </summary>
        public EasyBar(long time, double price)
        {
            this.Time = time;
            this.Open = this.Close = this.Low = this.High = price;
            this.Volume = 0;
            this.TradeVolume = double.NaN;
        }

        public long Time
        {
            get;
            set;
        }

        public double High
        {
            get;
            set;
        }

        public double Low
        {
            get;
            set;
        }

        public double Open
        {
            get;
            set;
        }

        public double Close
        {
            get;
            set;
        }

        public double Volume
        {
            get;
            set;
        }

        public double TradeVolume
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            // Time is passed to DateTime as ticks, so a value outside DateTime's range throws
            // here; TradeVolume is left out of the text.
            return string.Format("Time = {0}; Open = {1}; Close = {2}; Low = {3}; High = {4}; Volume = {5}", new System.DateTime(Time), Open, Close, Low, High, Volume);
        }

        public object Clone()
        {
            // Copies all seven values into a new bar; handlers attached to PropertyChanged are not
            // carried over.
            return new EasyBar
            {
                Time = Time,
                High = High,
                Low = Low,
                Open = Open,
                Close = Close,
                Volume = Volume,
                TradeVolume = TradeVolume,
            };
        }
    }
}
