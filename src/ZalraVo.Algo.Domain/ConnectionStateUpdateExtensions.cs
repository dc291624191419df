/*
 * Offers one-word checks on a ConnectionState, each comparing it against a single enum member.
 */
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.Domain
{
    public static class ConnectionStateUpdateExtensions
    {
        /// <summary>
        /// Offline is also the field default in ConnectionStateUpdate, so an unset state reads as
        /// offline here.
        /// </summary>
        public static bool IsOffline(this Account.Types.ConnectionState state)
        {
            return state == Account.Types.ConnectionState.Offline;
        }

        public static bool IsConnecting(this Account.Types.ConnectionState state)
        {
            return state == Account.Types.ConnectionState.Connecting;
        }

        public static bool IsDisconnecting(this Account.Types.ConnectionState state)
        {
            return state == Account.Types.ConnectionState.Disconnecting;
        }

        public static bool IsOnline(this Account.Types.ConnectionState state)
        {
            return state == Account.Types.ConnectionState.Online;
        }
    }
}
