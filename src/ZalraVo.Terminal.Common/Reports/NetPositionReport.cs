/*
 * Pairs a net position with its prior state and a report type. The text form shows only the
 * current position and the type.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Reports
{
    public class NetPositionReport
    {
        public NetPosition Position { get; set; }
        public NetPosition PreviousPosition { get; set; }
        public PosReportType PosReportType { get; set; }

        public override string ToString()
        {
            return $"{Position}, PosReportType = {PosReportType}";
        }
    }
}
