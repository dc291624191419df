namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// What is needed to add an account to an algo server or to test it.
    /// </summary>
    public class AlgoAccountCredentials
    {
        public string Server { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string DisplayName { get; set; }


        /// <summary>
        /// The name an account gets when the user gives none, e.g. "100500 - demo.example.com".
        /// </summary>
        public static string GetDefaultDisplayName(string server, string login) => $"{login} - {server}";
    }
}
