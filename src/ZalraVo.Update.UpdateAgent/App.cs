using System;
using System.Windows;
using log4net;
using log4net.Config;

namespace ZalraVo.Update.UpdateAgent
{
    /// <summary>
    /// Shows the progress window and asks the user about running copies of the application;
    /// exits when the agent closes.
    /// </summary>
    public class App : Application
    {
        private ProgressWindow _progressWindow;

        [STAThread]
        public static void Main()
        {
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(App).Assembly));
            new App { ShutdownMode = ShutdownMode.OnExplicitShutdown }.Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var model = Model.Instance;
            // Raised on the installing thread, which waits for the answer.
            model.MultipleApplicationRunning += (sender, args) => Dispatcher.Invoke(() =>
            {
                var dialog = new MultipleAppRunningDialog(args.Processes);
                dialog.ShowDialog();
                args.Answer = dialog.Result;
            });
            _progressWindow = new ProgressWindow(model);

            var host = new AgentHost();
            host.Closed.ContinueWith(task => Dispatcher.BeginInvoke(new Action(Shutdown)));
            host.Start(e.Args);
        }
    }
}
