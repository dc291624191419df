/*
 * Browser load states; Loading is declared first, so it is the enum's default value.
 */
namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs
{
    public enum WebBrowserState
    {
        Loading,
        SuccessLoaded,
        IncorrectUri,
        ConnectionError,
        SslProblem,
        UnknownProblem,
    }
}
