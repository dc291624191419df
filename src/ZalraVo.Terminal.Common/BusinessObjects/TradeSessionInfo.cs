/*
 * Holds the feed and trade connection entries of a session and the latest session info, guarding
 * that info with a reader-writer lock so reads, resets and replacements from different threads
 * don't interleave.
 */
using System.Threading;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class TradeSessionEntry
  {
    #region Properties

    public ConnectionStateInfo ConnectionState { get; set; }

    public TradeSessionEntry(ClientSide side)
    {
      ConnectionState = new ConnectionStateInfo { ClientSide = side };
    }

    #endregion
  }

  public class TradeSessionInfo
  {
    private readonly ReaderWriterLockSlim _locker = new ReaderWriterLockSlim();
    private SessionInfo _latestSessionInfo;

    #region Properties

    public TradeSessionEntry Feed { get; set; }
    public TradeSessionEntry Trade { get; set; }

    public SessionInfo LatestSessionInfo{
      get
      {
        using (_locker.ReaderLock())
        {
          return _latestSessionInfo;
        }
      }
    }

    #endregion

    #region constructors

    public TradeSessionInfo()
    {
      Feed = new TradeSessionEntry(ClientSide.Feeding);
      Trade = new TradeSessionEntry(ClientSide.Trading);
    }

    #endregion

    #region public methods

    public void Reset()
    {
      using (_locker.WriterLock())
      {
        // Reset stores a new empty SessionInfo, not null.
        _latestSessionInfo = new SessionInfo();
      }
    }

    public bool UpdateLatestSessionInfo(SessionInfo sessionInfo, out SessionInfo prevSessionInfo)
    {
      using (_locker.WriterLock())
      {
        // If the stored value equals the new one, or both are null, nothing changes and false is
        // returned; prevSessionInfo gets the old value in both branches.
        if (_latestSessionInfo?.Equals(sessionInfo) ?? sessionInfo == null)
        {
          prevSessionInfo = _latestSessionInfo;
          return false;
        }

        prevSessionInfo = _latestSessionInfo;
        _latestSessionInfo = sessionInfo;
        return true;
      }
    }

    #endregion

  }
}
