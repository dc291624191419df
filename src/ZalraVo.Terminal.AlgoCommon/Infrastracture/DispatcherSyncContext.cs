/*
 * Runs delegates on the WPF application dispatcher thread. It calls them directly when already on
 * that thread and otherwise marshals them through Application.Current.Dispatcher. The Invoke
 * overloads block until the delegate finishes, while Send queues it without waiting. Each Invoke
 * and Send catches exceptions and only logs their message at debug level, so callers never see
 * failures and the value-returning overloads yield default. VerifySyncContext is the one member
 * that throws, when called off the dispatcher thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ZalraVo.Terminal.Common.Interfaces;
using Logger_LoggerClass = ZalraVo.Terminal.Logger.LoggerClass;
using Logger_LogSource = ZalraVo.Terminal.Logger.LogSource;

namespace ZalraVo.Terminal.AlgoCommon.Infrastracture
{
    public class DispatcherSyncContext : ISyncContext
    {
        public void Invoke(Action syncAction)
        {
            try
            {
                // Checking access first runs the delegate inline on the UI thread instead of
                // routing it through the dispatcher.
                if (CheckAccess())
                {
                    syncAction();
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(syncAction);
                }
            }
            catch (Exception ex)
            {
                Logger_LoggerClass.Instance.DebugFormat(Logger_LogSource.Algo, "Error in {0} Invoke method: {1}", nameof(DispatcherSyncContext), ex.Message);
            }
        }

        public void Invoke<T>(Action<T> syncAction, T args)
        {
            try
            {
                if (CheckAccess())
                {
                    syncAction(args);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => syncAction(args));
                }
            }
            catch (Exception ex)
            {
                Logger_LoggerClass.Instance.DebugFormat(Logger_LogSource.Algo, "Error in {0} Invoke method: {1}", nameof(DispatcherSyncContext), ex.Message);
            }
        }

        public T Invoke<T>(Func<T> syncFunc)
        {
            try
            {
                if (CheckAccess())
                {
                    return syncFunc();
                }

                return Application.Current.Dispatcher.Invoke(syncFunc);
            }
            catch (Exception ex)
            {
                Logger_LoggerClass.Instance.DebugFormat(Logger_LogSource.Algo, "Error in {0} Invoke method: {1}", nameof(DispatcherSyncContext), ex.Message);
                // A failure in the delegate or in dispatching looks the same to the caller as a
                // delegate that returned default, such as null or 0.
                return default(T);
            }
        }

        public TOut Invoke<TIn, TOut>(Func<TIn, TOut> syncFunc, TIn args)
        {
            try
            {
                if (CheckAccess())
                {
                    return syncFunc(args);
                }

                return Application.Current.Dispatcher.Invoke(() => syncFunc(args));
            }
            catch (Exception ex)
            {
                Logger_LoggerClass.Instance.DebugFormat(Logger_LogSource.Algo, "Error in {0} Invoke method: {1}", nameof(DispatcherSyncContext), ex.Message);
                return default(TOut);
            }
        }

        public void Send(Action asyncAction)
        {
            try
            {
                // BeginInvoke queues the action and returns at once, so exceptions the action
                // throws later are not caught here; only errors raised while queuing are logged.
                Application.Current.Dispatcher.BeginInvoke(asyncAction);
            }
            catch (Exception ex)
            {
                Logger_LoggerClass.Instance.DebugFormat(Logger_LogSource.Algo, "Error in {0} Send method: {1}", nameof(DispatcherSyncContext), ex.Message);
            }
        }

        public void VerifySyncContext()
        {
            if (!CheckAccess())
            {
                // Lets callers assert that they run on the dispatcher thread; unlike the other
                // members, this exception is not swallowed.
                throw new InvalidOperationException("Synchronization violation detected!");
            }
        }

        private bool CheckAccess()
        {
            return Application.Current.Dispatcher.CheckAccess();
        }
    }
}
