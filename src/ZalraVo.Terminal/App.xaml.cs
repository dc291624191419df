using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.CustomThemes;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.PagesCollection.SplashScreen;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Update.Common;

namespace ZalraVo.Terminal
{
    /// <summary>
    /// The terminal's start: settings, language and theme first, then the splash while the data
    /// model, the controller and the main window are built; the window closes the splash once its
    /// indicators are loaded and then logs in or asks for a login.
    /// </summary>
    public partial class App : Application
    {
        internal static ISplashScreen splashScreen;

        private async void App_OnStartup(object sender, StartupEventArgs e)
        {
            var config = Config.Instance;
            MainController.ChangeLanguage(config.Language);
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = ThemesFactory.SeldaLinTraderGeneric });

            var splash = new SplashScreenWindow();
            splashScreen = splash;
            splash.Show();

            var model = new Model();
            var controller = new MainController(model);

            var mainWindow = new ClientLite(controller);
            MainWindow = mainWindow;
            // The step after the load needs the window loaded: Show only queues the layout, and
            // WPF raises Loaded once it has run.
            var loaded = new TaskCompletionSource<bool>();
            mainWindow.Loaded += (o, a) => loaded.TrySetResult(true);
            mainWindow.Show();

            await mainWindow.AwaitInit();
            await loaded.Task;
            mainWindow.OnAfterWindowTraderClientLiteLoaded();

            if (IsStartAfterUpdate(e.Args))
                mainWindow.TryDeleteUpdateFolder();
        }

        /// <summary>
        /// The update agent restarts the terminal with this argument once it has installed an
        /// update, so the downloaded update folder can go.
        /// </summary>
        public static bool IsStartAfterUpdate(string[] args)
        {
            return args != null && args.Contains(StartupHelper.ArgStartAfterUpdate, StringComparer.OrdinalIgnoreCase);
        }
    }
}
