/*
 * Single-method contract through which loading code signals completion to a splash screen.
 */
namespace ZalraVo.Terminal.PagesCollection.SplashScreen
{
    public interface ISplashScreen
    {
        void LoadComplete();
    }
}
