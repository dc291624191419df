/*
 * Holds two shared AlgoTimeframe arrays; readonly stops the fields being reassigned, but any
 * caller can still overwrite array elements.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    public static class AlgoTimeframeModels
    {
        public static readonly AlgoTimeframe[] AllTimeFrames;

        public static readonly AlgoTimeframe[] BarTimeFrames;
    }
}
