/*
 * Supplies the session settings and the synchronisation context that the other tests use to
 * connect an AlgoServer client with a plain-text password and without a WPF dispatcher.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Tests
{
    public class AlgoServerTests
    {
        /// <summary>
        /// Holds fixed values for IClientSessionSettings; logging is switched off with a null
        /// LogDirectory and LogMessages set to false.
        /// </summary>
        internal sealed class Settings : IClientSessionSettings
        {
            public Settings(string address, int port, string login, string password)
            {
                ServerAddress = address;
                ServerPort = port;
                Login = login;
                Password = password;
            }

            public string ServerAddress { get; }
            public int ServerPort { get; }
            public string Login { get; }
            public string Password { get; }
            public string LogDirectory => null;
            public bool LogMessages => false;
        }
    }

    /// <summary>
    /// Runs everything at once on the caller's thread, in place of the WPF dispatcher.
    /// </summary>
    internal sealed class ImmediateSyncContext : ISyncContext
    {
        private readonly object _sync = new object();

        /// <summary>
        /// Every Invoke overload runs its delegate on the calling thread under one shared lock, so
        /// callbacks from different threads never overlap. The lock is re-entrant, so a nested
        /// Invoke on the same thread proceeds.
        /// </summary>
        public void Invoke(Action syncAction) { lock (_sync) syncAction(); }
        public void Invoke<T>(Action<T> syncAction, T args) { lock (_sync) syncAction(args); }
        public T Invoke<T>(Func<T> syncFunc) { lock (_sync) return syncFunc(); }
        public TOut Invoke<TIn, TOut>(Func<TIn, TOut> syncFunc, TIn args) { lock (_sync) return syncFunc(args); }
        /// <summary>
        /// Returns at once and runs the action later on the thread pool, still through Invoke and
        /// its lock.
        /// </summary>
        public void Send(Action asyncAction) => Task.Run(() => Invoke(asyncAction));
        public void VerifySyncContext() { }
    }
}
