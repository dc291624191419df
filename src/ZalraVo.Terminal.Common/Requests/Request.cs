/*
 * Base of all requests. Each one gets a name, a result that starts as Success, an optional message
 * and a GUID-string id.
 */
namespace ZalraVo.Terminal.Common.Requests
{
    public class Request
    {
        public string RequestId { get; set; }
        public string RequestName { get; private set; }
        public RequestResult Result { get; set; }
        public string Message { get; set; }

        public Request(string requestName)
        {
            this.RequestName = requestName;
            this.Result = RequestResult.Success;
            this.RequestId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Copies identity and outcome, so the copy keeps the same RequestId instead of getting a
        /// new one.
        /// </summary>
        public Request(Request other)
        {
            this.RequestId = other.RequestId;
            this.RequestName = other.RequestName;
            this.Result = other.Result;
            this.Message = other.Message;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.RequestName);
            sb.AppendFormat(", Result={0}", Result);
            // Message is added only when non-empty, so a plain request prints as "Request Trade
            // History, Result=Success".
            if (!string.IsNullOrEmpty(Message))
                sb.AppendFormat(", Message={0}", Message);
            return sb.ToString();
        }
    }
}
