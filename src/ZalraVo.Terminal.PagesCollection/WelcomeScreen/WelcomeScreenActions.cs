/*
 * Three welcome screen actions; OpenLogin is declared first, so it is the default.
 */
namespace ZalraVo.Terminal.PagesCollection.WelcomeScreen
{
    public enum WelcomeScreenActions
    {
        OpenLogin,
        OpenDemoAccount,
        OpenLiveAccount,
    }
}
