namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// How far a backtest has come: Current of Total steps.
    /// </summary>
    public class AlgoBacktesterProgressUpdate
    {
        public long Current { get; }

        public long Total { get; }


        public AlgoBacktesterProgressUpdate(long current, long total)
        {
            Current = current;
            Total = total;
        }
    }
}
