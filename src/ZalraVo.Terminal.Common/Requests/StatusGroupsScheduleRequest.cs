/*
 * Asks for the schedules of several status groups up to a given time, and can be copied.
 */
namespace ZalraVo.Terminal.Common.Requests
{
    public class StatusGroupsScheduleRequest : Request
    {
        public List<string> StatusGroupIds { get; set; }
        public DateTime To { get; set; }

        public StatusGroupsScheduleRequest() : base("Request to get Status Group Schedule by ids")
        {
        }
        public StatusGroupsScheduleRequest(StatusGroupsScheduleRequest other)
            : base(other)
        {
            // Copies the id list into a new list so the two requests don't share it. A null list
            // stays null.
            if (other.StatusGroupIds != null)
                this.StatusGroupIds = new List<string>(other.StatusGroupIds);
            this.To = other.To;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            if (this.StatusGroupIds != null)
            {
                // Each id is written with a leading space and a trailing comma. For example, ids a
                // and b give " a, b,; To=" followed by the time.
                foreach (string id in this.StatusGroupIds)
                {
                    sb.AppendFormat(" {0},", id);
                }
            }
            sb.AppendFormat("; To={0}", To);

            return sb.ToString();
        }
    }
}
