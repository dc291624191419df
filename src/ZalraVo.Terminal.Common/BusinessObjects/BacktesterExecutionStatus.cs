using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Whether a backtest ended with an error and whether its results can still be used.
    /// </summary>
    public class BacktesterExecutionStatus
    {
        public bool HasError { get; }

        public bool ResultsNotCorrupted { get; }

        public IReadOnlyList<string> Details { get; }


        public BacktesterExecutionStatus(bool hasError, bool resultsNotCorrupted, IReadOnlyList<string> details)
        {
            HasError = hasError;
            ResultsNotCorrupted = resultsNotCorrupted;
            Details = details;
        }
    }
}
