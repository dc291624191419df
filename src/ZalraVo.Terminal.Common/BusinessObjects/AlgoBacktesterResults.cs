using System.Collections.Generic;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// What a finished backtest produced. The collections always exist and start empty.
    /// </summary>
    public class AlgoBacktesterResults
    {
        public AlgoBacktesterConfig Config { get; set; }

        public BacktesterExecutionStatus ExecStatus { get; set; }

        /// <summary>
        /// Errors met while the results were read back, as one text.
        /// </summary>
        public string ReadErrors { get; set; }

        public BacktesterTestingStatistics Stats { get; set; }

        public AlgoPluginDescriptor PluginInfo { get; set; }

        /// <summary>
        /// The bars of each symbol, by symbol name.
        /// </summary>
        public Dictionary<string, List<EasyBar>> Feed { get; } = new Dictionary<string, List<EasyBar>>();

        /// <summary>
        /// The points of each output, by output id.
        /// </summary>
        public Dictionary<string, List<AlgoOutputPoint>> Outputs { get; } = new Dictionary<string, List<AlgoOutputPoint>>();

        public List<EasyBar> Equity { get; } = new List<EasyBar>();

        public List<EasyBar> Margin { get; } = new List<EasyBar>();

        public List<AlgoPluginLogRecordInfo> Journal { get; } = new List<AlgoPluginLogRecordInfo>();

        public List<TradeTransaction> TradeHistory { get; } = new List<TradeTransaction>();
    }
}
