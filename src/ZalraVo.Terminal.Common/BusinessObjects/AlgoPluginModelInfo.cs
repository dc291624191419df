namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// A bot instance running on an algo server.
    /// </summary>
    public class AlgoPluginModelInfo
    {
        public string InstanceId { get; set; }

        public string AccountId { get; set; }

        public AlgoPluginState State { get; set; }

        public string FaultMessage { get; set; }

        public AlgoPluginConfig Config { get; set; }

        public AlgoPluginDescriptor Descriptor { get; set; }
    }
}
