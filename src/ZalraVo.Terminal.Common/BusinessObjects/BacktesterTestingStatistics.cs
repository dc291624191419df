namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// The figures of a finished backtest; the per-hour and per-weekday arrays hold one value per
    /// hour of the day and per day of the week.
    /// </summary>
    public class BacktesterTestingStatistics
    {
        public long BarsCount { get; set; }

        public long TicksCount { get; set; }

        public long OrdersOpened { get; set; }

        public long OrdersRejected { get; set; }

        public long OrderModifications { get; set; }

        public long OrderModificationRejected { get; set; }

        public long ElapsedMs { get; set; }

        public double GrossProfit { get; set; }

        public double GrossLoss { get; set; }

        public double InitialBalance { get; set; }

        public double FinalBalance { get; set; }

        public double TotalComission { get; set; }

        public double TotalSwap { get; set; }

        public int AccBalanceDigits { get; set; }

        public double[] ProfitByHours { get; set; }

        public double[] LossByHours { get; set; }

        public double[] ProfitByWeekDays { get; set; }

        public double[] LossByWeekDays { get; set; }
    }
}
