/*
 * Delegate taking a long request id and an untyped IEnumerable of data.
 */
using System.Collections;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ProcessFeedingDataDeleagate(long requestId, IEnumerable retData);
}
