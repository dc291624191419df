namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Models
{
    /// <summary>
    /// Sent through the messenger when the registration wizard has made an account, so the
    /// terminal can open the login dialog for it.
    /// </summary>
    public class LoginMessage
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public string ServerName { get; set; }
    }
}
