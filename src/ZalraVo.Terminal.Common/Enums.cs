/*
 * Declares shared enumerations for bar subscription modes, account levels, connection states,
 * client sides and bar periods, plus asynchronous event handler delegates that return a Task and
 * take a cancellation token.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common
{
  public enum BarSubscriptionMode
  {
    Default,
    HighLowUpdates,
    ClosedBar,
    LastBarSubscription,
    Pending,
  }

  public enum AccountInfoLevel
  {
    LowLevel,
    OkLevel
  }

  public enum ConnectionState
  {
    Connecting,
    ConnectionFailed,
    LoggedOn,
    Connected,
    Disconnecting,
    Disconnected,
    Offline,
    Canceled,
    Online,
    Reconnecting,
    Unknown,
  }

  public enum ClientSide
  {
    Feeding,
    Trading,
  }

  /// <summary>
  /// Each period's value is its length in seconds, for example H4 = 4 × 3600 = 14400; MN1 is 31
  /// days, or 2678400, and UNDEF is 0.
  /// </summary>
  public enum BarPeriod
  {
    [Description("S1")] S1 = 1,
    [Description("S10")] S10 = 10,
    [Description("M1")] M1 = 60,
    [Description("M5")] M5 = 300,
    [Description("M15")] M15 = 900,
    [Description("M30")] M30 = 1800,
    [Description("H1")] H1 = 3600,
    [Description("H4")] H4 = 14400,
    [Description("D1")] D1 = 86400,
    [Description("W1")] W1 = 604800,
    [Description("MN1")] MN1 = 2678400,
    UNDEF = 0,
  }

  /// <summary>
  /// Returning a Task lets the raiser await each handler and pass cancellation on to it.
  /// </summary>
  public delegate Task AsyncEventHandler(object sender, CancellationToken cancelToken);
  public delegate Task AsyncEventHandler<T>(object sender, T e, CancellationToken cancelToken);
}
