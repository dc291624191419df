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

        public AlgoConnectionState ConnectionState { get; set; }

        public AlgoAccountConnectionError LastError { get; set; }

        /// <summary>
        /// The credentials to change the account with; the server keeps the password, so it stays empty.
        /// </summary>
        public AlgoAccountCredentials GetCredentials()
            => new AlgoAccountCredentials { Server = Server, Login = Login, DisplayName = DisplayName };
    }
}
