/*
 * Wraps an export slice from the storage API for the terminal. Its UTC From and To are converted
 * into the given trade time kind once, at construction, and its record count is copied.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Settings.Configs;
using ApiSliceInfo = ZalraVo.FeedStorage.Api.ISliceInfo;

namespace ZalraVo.Terminal.FeedStorage.Models
{
    internal class SliceInfo : ISliceInfo
    {
        public SliceInfo(ApiSliceInfo sliceInfo, Common.BusinessObjects.TradeTimeKind timeKind)
        {
            From = TimeCommon.UtcToTimeKind(sliceInfo.From, timeKind);
            To = TimeCommon.UtcToTimeKind(sliceInfo.To, timeKind);
            Count = sliceInfo.Count;
        }

        public System.DateTime From { get; }

        public System.DateTime To { get; }

        public int Count { get; }
    }
}
