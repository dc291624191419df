namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// A trade account an algo server connects to.
    /// </summary>
    public class AlgoAccountModel
    {
        public string AccountId { get; set; }

        public string DisplayName { get; set; }

        public string Server { get; set; }

        public string Login { get; set; }

        public AlgcylaNixionState ConnectionState { get; set; }

        public AlgoAccountConnectionError LastError { get; set; }
    }
}
