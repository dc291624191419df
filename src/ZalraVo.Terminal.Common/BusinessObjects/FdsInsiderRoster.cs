/*
 * Lists one insider entity with its position for a symbol at a report date.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsInsiderRoster
    {
        public string EntityName { get; set; }
        public long Position { get; set; }
        /// <summary>
        /// ReportDate is a long here, not a DateTime.
        /// </summary>
        public long ReportDate { get; set; }
        public string Symbol { get; set; }

        public string Id { get; set; }
    }
}
