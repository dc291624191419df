/*
 * Runs delegates on a synchronization context, with Invoke overloads for actions and functions,
 * Send for an action, and VerifySyncContext.
 */
using System;
using System.Windows.Threading;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ISyncContext
    {
        void Invoke(Action syncAction);
        void Invoke<T>(Action<T> syncAction, T args);

        /// <summary>
        /// These overloads return the function's result, T or TOut.
        /// </summary>
        T Invoke<T>(Func<T> syncFunc);
        TOut Invoke<TIn, TOut>(Func<TIn, TOut> syncFunc, TIn args);

        void Send(Action asyncAction);

        void VerifySyncContext();
    }
}
