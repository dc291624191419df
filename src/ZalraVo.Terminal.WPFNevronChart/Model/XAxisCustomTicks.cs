/*
 * Holds custom major and minor tick positions and labels for a Nevron chart X axis.
 */
using Nevron.Chart;
using Nevron.Collections;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class XAxisCustomTicks
    {
        public NDoubleList CustomMajorTicks { get; set; }
        public NCustomLabelCollection CustomLabels { get; set; }

        public NDoubleList CustomMinorTicks { get; set; }
    }
}
