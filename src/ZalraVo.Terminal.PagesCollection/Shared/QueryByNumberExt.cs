/*
 * Extends the number-based query with a starting request step, which defaults to 1, and a flag for
 * trade-volume symbols, which defaults to false.
 */
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.PagesCollection.Shared
{
    public class QueryByNumberExt : ZalraVo.Terminal.Common.Requests.QueryByNumber
    {
        public int InitialRequestStep { get; set; }

        public bool IsTradeVolumeSymbol { get; set; }

        public QueryByNumberExt() : base()
        {
            InitialRequestStep = 1;
            IsTradeVolumeSymbol = false;
        }
    }
}
