using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// One value of an indicator output; Metadata is set only for marker outputs.
    /// </summary>
    public class AlgoOutputPoint
    {
        public DateTime Time { get; }

        public double Value { get; }

        public AlgoMarkerInfo Metadata { get; }


        public AlgoOutputPoint(DateTime time, double value, AlgoMarkerInfo metadata)
        {
            Time = time;
            Value = value;
            Metadata = metadata;
        }
    }
}
