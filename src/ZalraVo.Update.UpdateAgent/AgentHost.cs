using System;
using System.Diagnostics;
using System.Threading.Tasks;
using log4net;

namespace ZalraVo.Update.UpdateAgent
{
    /// <summary>
    /// The agent's start without its windows. The plugin starts the agent with "{pipe id}
    /// {application process id}"; the agent then serves the plugin over the pipe until it is shut
    /// down, or until the application exits without having asked for an installation.
    /// </summary>
    public class AgentHost
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(AgentHost));
        private readonly TaskCompletionSource<bool> _closed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private bool _installing;

        /// <summary>
        /// Completes once the pipe host is closed and the agent may exit.
        /// </summary>
        public Task Closed => _closed.Task;

        public void Start(string[] args)
        {
            var model = Model.Instance;
            // The pipe name is built from the id, so it must be set before the host opens.
            if (args.Length > 0)
                model.UID = args[0];
            if (args.Length > 1 && int.TryParse(args[1], out int appProcessId))
                model.AppProcessId = appProcessId;
            _logger.DebugFormat("Update Agent started: UID = {0}, application PID = {1}", model.UID, model.AppProcessId);

            model.CloseAgent += Model_CloseAgent;
            // The application exits on purpose once it has asked for an installation.
            model.ShowWindowBeforeUpdateStarting += (sender, e) => _installing = true;
            model.OpenPluginHost();

            if (model.AppProcessId > 0)
                WatchApplication(model.AppProcessId);
        }

        private async void Model_CloseAgent(object sender, EventArgs e)
        {
            Model.Instance.CloseAgent -= Model_CloseAgent;
            await Model.Instance.ClosePluginHostAsync();
            _closed.TrySetResult(true);
        }

        private async void WatchApplication(int processId)
        {
            try
            {
                using (var process = Process.GetProcessById(processId))
                {
                    await process.WaitForExitAsync();
                }
            }
            catch (ArgumentException)
            {
                // The application has already exited.
            }

            if (_installing)
                return;

            _logger.Debug("The application has exited. Shutting down.");
            // A running download defers the shutdown until it has finished.
            Model.Instance.Shutdown();
        }
    }
}
