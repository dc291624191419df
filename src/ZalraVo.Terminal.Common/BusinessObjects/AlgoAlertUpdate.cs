/*
 * An immutable alert record: the constructor sets every property once, and none of them has a
 * setter.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// An alert raised by a plugin, with where it came from.
    /// </summary>
    public class AlgoAlertUpdate
    {
        public AlgoAlertSource Source { get; }

        public string SourceName { get; }

        public string InstanceId { get; }

        /// <summary>
        /// Null when no time is given; the value is stored exactly as passed, with no conversion.
        /// </summary>
        public DateTime? TimeUtc { get; }

        public string Message { get; }


        public AlgoAlertUpdate(AlgoAlertSource source, string sourceName, string instanceId, DateTime? timeUtc, string message)
        {
            Source = source;
            SourceName = sourceName;
            InstanceId = instanceId;
            TimeUtc = timeUtc;
            Message = message;
        }
    }
}
