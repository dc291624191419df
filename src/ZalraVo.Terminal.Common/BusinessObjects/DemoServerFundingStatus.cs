namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Whether a demo server offers account funding through its broker, through the common
    /// on-demand service, or both.
    /// </summary>
    public class DemoServerFundingStatus
    {
        public DemoServerFundingStatus(bool isBrokerFundingAvailable, bool isFundingAvailable)
        {
            IsBrokerFundingAvailable = isBrokerFundingAvailable;
            IsFundingAvailable = isFundingAvailable;
        }

        public bool IsBrokerFundingAvailable { get; }

        public bool IsFundingAvailable { get; }
    }
}
