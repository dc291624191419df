// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the trading session and its status groups as the server reports them.
using System;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.FDK.Common
{
    public class SessionInfo
    {
        public SessionStatus Status { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime OpenTime { get; set; }

        public DateTime CloseTime { get; set; }

        /// <summary>Hours between the server's time zone and UTC.</summary>
        public int ServerTimeZoneOffset { get; set; }

        public StatusGroupInfo[] StatusGroups { get; set; } = new StatusGroupInfo[0];
    }

    public class StatusGroupInfo
    {
        public string StatusGroupId { get; set; }

        public SessionStatus Status { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime OpenTime { get; set; }

        public DateTime CloseTime { get; set; }

        public OffTimeDisabledFeatures DisabledFeatures { get; set; }
    }

    /// <summary>A period in which a status group is closed for the features it names.</summary>
    public class OffTimePeriod
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public OffTimeDisabledFeatures DisabledFeatures { get; set; }
    }
}
