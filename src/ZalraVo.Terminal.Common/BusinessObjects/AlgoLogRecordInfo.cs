/*
 * One log record: a severity, a message and a UTC time that may be absent.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoLogRecordInfo
    {
        public DateTime? TimeUtc { get; set; }

        public AlgoLogSeverity Severity { get; set; }

        public string Message { get; set; }
    }
}
