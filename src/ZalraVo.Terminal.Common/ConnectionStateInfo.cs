/*
 * Describes one connection state for a client side, with a reason and message, plus static checks
 * that sort a state as connected or disconnected.
 */
namespace ZalraVo.Terminal.Common
{
    public class ConnectionStateInfo
    {
        public ClientSide ClientSide { get; set; }

        public ConnectionState State { get; set; }

        public ConnectionStateReason StateReason { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            return ($"ClientSide={ClientSide}, " +
                $"State={State}, " +
                $"StateReason={StateReason}, " +
                $"Message={Message}");
        }

        public static bool IsConnected(ConnectionState cState)
        {
            return cState == ConnectionState.Connected;
        }

        public static bool IsDisconnected(ConnectionState cState)
        {
            // Any state other than these three and Connected makes both checks return false.
            return cState == ConnectionState.ConnectionFailed || cState == ConnectionState.Disconnecting || cState == ConnectionState.Disconnected;
        }
    }
}
