// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.BacktesterApi), which is not part of this commit: the runner of backtests and the controller of one run, which runs the emulation in process (in place of the engine's host program) and ends with its results zip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ZalraVo.Algo.BacktesterApi
{
    public class Emulator
    {
        public static class Types
        {
            public enum State
            {
                Idle,
                Starting,
                Running,
                Stopping,
                Interrupted,
            }
        }
    }

    public class BacktesterStateUpdate
    {
        public BacktesterStateUpdate(Emulator.Types.State newState)
        {
            NewState = newState;
        }

        public Emulator.Types.State NewState { get; }
    }

    public class BacktesterProgressUpdate
    {
        public BacktesterProgressUpdate(long current, long total)
        {
            Current = current;
            Total = total;
        }

        public long Current { get; }
        public long Total { get; }
    }

    /// <summary>
    /// Updates a run raises; a subscription ends when disposed.
    /// </summary>
    public class UpdateSource<T>
    {
        private readonly List<Action<T>> _handlers = new List<Action<T>>();

        public IDisposable Subscribe(Action<T> handler)
        {
            lock (_handlers)
                _handlers.Add(handler);
            return new Subscription(() =>
            {
                lock (_handlers)
                    _handlers.Remove(handler);
            });
        }

        internal void Raise(T update)
        {
            Action<T>[] handlers;
            lock (_handlers)
                handlers = _handlers.ToArray();
            foreach (var handler in handlers)
                handler(update);
        }

        private sealed class Subscription : IDisposable
        {
            private Action _dispose;

            public Subscription(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }

    public class BacktesterRunner
    {
        public static BacktesterRunner Instance { get; } = new BacktesterRunner();

        /// <summary>
        /// The folder of the engine's host program.
        /// </summary>
        public string BinDirPath { get; set; }

        /// <summary>
        /// Each run gets a results zip here.
        /// </summary>
        public string WorkDir { get; set; }

        public Task<BacktesterController> NewInstance(string configPath)
        {
            var config = BacktesterConfig.TryLoad(configPath);
            if (!config)
                return Task.FromException<BacktesterController>(config.Exception);
            var resultsPath = Path.Combine(WorkDir ?? Path.GetTempPath(), DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-fff") + ".zip");
            return Task.FromResult(new BacktesterController(configPath, config.ResultValue, resultsPath));
        }
    }

    public class BacktesterController : IDisposable
    {
        private readonly string _configPath;
        private readonly BacktesterConfig _config;
        private readonly string _resultsPath;
        private readonly TaskCompletionSource<bool> _stopped = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        internal BacktesterController(string configPath, BacktesterConfig config, string resultsPath)
        {
            _configPath = configPath;
            _config = config;
            _resultsPath = resultsPath;
        }

        public UpdateSource<BacktesterStateUpdate> OnStateUpdate { get; } = new UpdateSource<BacktesterStateUpdate>();
        public UpdateSource<BacktesterProgressUpdate> OnProgressUpdate { get; } = new UpdateSource<BacktesterProgressUpdate>();

        public Task Start()
        {
            return Task.Run(() =>
            {
                OnStateUpdate.Raise(new BacktesterStateUpdate(Emulator.Types.State.Starting));
                Directory.CreateDirectory(Path.GetDirectoryName(_resultsPath));
                var emulation = new BacktesterEmulation(_config);
                OnStateUpdate.Raise(new BacktesterStateUpdate(Emulator.Types.State.Running));
                emulation.Run((current, total) => OnProgressUpdate.Raise(new BacktesterProgressUpdate(current, total)));
                OnStateUpdate.Raise(new BacktesterStateUpdate(Emulator.Types.State.Stopping));
                emulation.WriteResults(_configPath, _resultsPath);
                OnStateUpdate.Raise(new BacktesterStateUpdate(Emulator.Types.State.Idle));
                _stopped.TrySetResult(true);
            });
        }

        public Task Stop()
        {
            _stopped.TrySetResult(true);
            return Task.CompletedTask;
        }

        public Task AwaitStop() => _stopped.Task;

        public string GetResultsPath() => _resultsPath;

        public void Dispose()
        {
            _stopped.TrySetResult(true);
        }
    }
}
