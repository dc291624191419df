/*
 * Pairs a position in a tick or bar list with that element's Time. The list-based constructors
 * reset an out-of-range id to 0 before reading Time. Clone returns a boxed field-by-field copy.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public struct TickIndex : ICloneable
    {
        public int Id;
        public long Time;

        public TickIndex(int id, long time)
        {
            Id = id;
            Time = time;
        }

        public TickIndex(int id, IList<EasyTick> tickSource)
        {
            // A negative id or an id at or past Count falls back to 0, but an empty list still has
            // no element 0 to read.
            if (id < 0 || id >= tickSource.Count)
                id = 0;

            Id = id;
            Time = tickSource[id].Time;
        }

        public TickIndex(int id, IList<EasyPairBar> barSource)
        {
            if (id < 0 || id >= barSource.Count)
                id = 0;

            Id = id;
            Time = barSource[id].Time;
        }

        public object Clone()
        {
            return new TickIndex { Id = this.Id, Time = this.Time };
        }
    }
}
