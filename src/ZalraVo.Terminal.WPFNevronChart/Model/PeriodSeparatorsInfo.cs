using System.Collections.Generic;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    // contains all info about period separators for axis drawing
    public class PeriodSeparatorsInfo
    {
        // specify need to show period separators or not
        public bool IsShowPeriodSeparators { get; set; }

        // contains indexes for period separators on bars collection (for BarChart only)
        public List<int> LstPeriodSeparatorId { get; set; }

        /// <summary>
        /// Flag that the separator list was recomputed and the axis should be redrawn.
        /// </summary>
        public bool IsUpdated { get; set; }

        public PeriodSeparatorsInfo()
        {
            IsShowPeriodSeparators = false;
            LstPeriodSeparatorId = new List<int>();
            IsUpdated = false;
        }
    }
}
