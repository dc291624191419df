/*
 * Contract with eleven boolean flags, one for each period from S1 through Monthly.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IVisibleByPeriod
    {
        /// <summary>
        /// Each flag can be set on its own; the contract does not require any flag to be true, or
        /// only one.
        /// </summary>
        bool IsS1Selected      { get; set; }
        bool IsS10Selected     { get; set; }
        bool IsM1Selected      { get; set; }
        bool IsM5Selected      { get; set; }
        bool IsM15Selected     { get; set; }
        bool IsM30Selected     { get; set; }
        bool IsH1Selected      { get; set; }
        bool IsH4Selected      { get; set; }
        bool IsDailySelected   { get; set; }
        bool IsWeeklySelected  { get; set; }
        bool IsMonthlySelected { get; set; }
    }
}
