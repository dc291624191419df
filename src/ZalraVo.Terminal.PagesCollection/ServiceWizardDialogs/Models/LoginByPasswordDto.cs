namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Models
{
    /// <summary>
    /// The form posted to the account management site to log in with the terminal's account and
    /// land on the page the flags name.
    /// </summary>
    public class LoginByPasswordDto
    {
        public bool AccountManagement { get; set; }
        public bool AccountFunding { get; set; }
        public bool EasyLogin { get; set; }
        public string ServerName { get; set; }
        public string AccountLogin { get; set; }
        public string Password { get; set; }
        public string AppId { get; set; }
        public string Lang { get; set; }
        public string Theme { get; set; }
        public string ReturnUrl { get; set; }
    }
}
