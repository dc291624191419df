namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Models
{
    /// <summary>
    /// Sent through the messenger, like LoginMessage, to tell the terminal that the account's state
    /// was changed outside it. It carries nothing: the receiver asks the controller for the state.
    /// </summary>
    public class AccountStateChangedMessage
    {
    }
}
