/*
 * A plugin log record: a severity, a message and a Details text; backtest journals hold these.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoPluginLogRecordInfo
    {
        public DateTime? TimeUtc { get; set; }

        public AlgoLogSeverity Severity { get; set; }

        public string Message { get; set; }

        public string Details { get; set; }
    }
}
