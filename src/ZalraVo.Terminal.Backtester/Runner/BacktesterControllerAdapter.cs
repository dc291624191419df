/*
 * Wraps an API backtester controller behind the terminal's IBacktesterController. Start, stop,
 * await and results-path calls pass straight through. The controller's observable state and
 * progress updates are converted into terminal events. Subscriptions are made in the constructor
 * and released in Dispose before the wrapped controller, which this adapter disposes. The handlers
 * drop null updates and log any exception from conversion or from subscribers, so errors never
 * flow back into the observables.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Algo.BacktesterApi;
using ZalraVo.Terminal.Backtester.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces.AlgoBacktester;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.Backtester.Runner
{
    internal class BacktesterControllerAdapter : IBacktesterController
    {
        private readonly BacktesterController _backtesterController;
        private readonly IDisposable _stateUpdateSource;
        private readonly IDisposable _progressUpdateSource;

        public event Action<AlgoBacktesterStateUpdate> StateUpdateEvent;
        public event Action<AlgoBacktesterProgressUpdate> ProgressUpdateEvent;


        public BacktesterControllerAdapter(BacktesterController backtesterController)
        {
            _backtesterController = backtesterController;
            // Updates that arrive before anything is attached to StateUpdateEvent or
            // ProgressUpdateEvent are dropped, not queued.
            _stateUpdateSource = _backtesterController.OnStateUpdate.Subscribe(OnStateUpdate);
            _progressUpdateSource = _backtesterController.OnProgressUpdate.Subscribe(OnProgressUpdate);
        }

        public void Dispose()
        {
            // Unsubscribing first keeps updates from reaching handlers while the controller is
            // being disposed.
            _stateUpdateSource.Dispose();
            _progressUpdateSource.Dispose();
            _backtesterController.Dispose();
        }

        public Task StartAsync()
        {
            return _backtesterController.Start();
        }

        public Task StopAsync()
        {
            return _backtesterController.Stop();
        }

        public Task AwaitStop()
        {
            return _backtesterController.AwaitStop();
        }

        public string GetResultsPath()
        {
            return _backtesterController.GetResultsPath();
        }

        private void OnStateUpdate(BacktesterStateUpdate update)
        {
            try
            {
                if (update == null)
                    return;

                // With the null-conditional call the argument is not evaluated when no handler is
                // attached, so conversion only happens for listeners; a handler's exception is
                // caught below.
                StateUpdateEvent?.Invoke(BacktesterApiConverter.ToTerminal(update));
            }
            catch(Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoModule, "Error handling backtaster state update: {0}", ex);
            }
        }

        private void OnProgressUpdate(BacktesterProgressUpdate update)
        {
            try
            {
                if (update == null)
                    return;
                ProgressUpdateEvent?.Invoke(BacktesterApiConverter.ToTerminal(update));
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoModule, "Error handling backtaster progress update: {0}", ex);
            }
        }
    }
}
