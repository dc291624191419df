/*
 * Declares a start/stop contract and a handler signature that reports a connection state, a
 * message and a reason.
 */
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.BusinessAdapter.FDKSource
{
    internal delegate void ConnectionStatusEventHandler(ConnectionState newState, string message, ConnectionStateReason reason);

    internal interface IFdkStateContoller
    {
        void Start();
        void Stop();
    }
}
