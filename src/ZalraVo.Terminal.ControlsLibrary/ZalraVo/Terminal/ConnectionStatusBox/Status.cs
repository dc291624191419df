/*
 * Four connection states, each tagged with a Description attribute whose text is a camel-case key
 * string rather than display wording.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.ConnectionStatusBox
{
    public enum Status
    {
        [Description("connectedStatus")]
        Connected,
        [Description("connectingStatus")]
        Connecting,
        [Description("disconnectedStatus")]
        Disconnected,
        [Description("disconnectingStatus")]
        Disconnecting
    }
}
