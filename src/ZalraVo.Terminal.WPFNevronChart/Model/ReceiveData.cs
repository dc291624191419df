/*
 * Describes a data request. The parameterless constructors mean no request: the flag is false and
 * the start is today at midnight. The dated constructors set the flag and the start time. The tick
 * variant adds an end time and the stock variant adds a bar count.
 */
using System;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public abstract class ReceiveData
    {
        public bool _needToReceiveData;
        public DateTime _from;

        public ReceiveData()
        {
            _needToReceiveData = false;
            _from = DateTime.Today;
        }

        public ReceiveData(DateTime from)
        {
            _needToReceiveData = true;
            _from = from;
        }
    }

    public class ReceiveTickData : ReceiveData
    {
        public DateTime _to;

        public ReceiveTickData() : base()
        {
            // With no request, the end equals the start, so the default tick interval is empty.
            _to = this._from;
        }

        public ReceiveTickData(DateTime from, DateTime to) : base(from)
        {
            _to = to;
        }
    }

    public class ReceiveStockData : ReceiveData
    {
        public int _barCount;

        public ReceiveStockData() : base()
        {
            _barCount = 0;
        }

        public ReceiveStockData(DateTime from, int barCount) : base(from)
        {
            _barCount = barCount;
        }
    }
}
