/*
 * Storage of trade reports keyed by name, with typed Put and Get over TypeDataStorage; Put never
 * asks for expansion.
 */
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common.Storages
{
    public class TradeHistory : TypeDataStorage
    {
        public TradeHistory()
        {
            _storageName = "Trade History";
            _storageDesc = "Trade History. Holds Trade Reports.";
        }

        public bool Put(string objectName, TradeReport tradeReport)
        {
            return Put(objectName, tradeReport, false);
        }

        /// <summary>
        /// Null for a missing name or for a stored value that is not a TradeReport.
        /// </summary>
        public TradeReport Get(string objectName)
        {
            return base.Get(objectName) as TradeReport;
        }
    }
}
