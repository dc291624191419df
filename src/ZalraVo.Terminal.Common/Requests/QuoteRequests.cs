/*
 * Defines requests to start and stop quote streams for a set of symbols, and prints them for logs.
 * The subscribe request adds a book depth and a frequency priority. The unsubscribe request can be
 * subclassed under a different name.
 */
namespace ZalraVo.Terminal.Common.Requests
{
    public class SubscribeQuotesRequest : Request
    {
        public IEnumerable<string> Symbols { get; set; }
        public int Depth { get; set; }
        public int FrequencyPriority { get; set; } = 10;


        public SubscribeQuotesRequest() : base("Subscribe to Quotes")
        {
        }

        /// <summary>
        /// Doubled braces print literal braces. For example, symbols A and B with depth 5 give
        /// "Subscribe to Quotes, Result=Success (Symbols={A, B}, Depth: 5, Priority: 10)".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.AppendFormat(" (Symbols={{{0}}}", GetSymbolsString());
            sb.AppendFormat(", Depth: {0}", Depth);
            sb.AppendFormat(", Priority: {0})", FrequencyPriority);
            return sb.ToString();
        }

        /// <summary>
        /// Joins the symbols with ", ". A null or empty Symbols gives an empty string rather than
        /// throwing. The sequence is enumerated on every call, so a lazy sequence is evaluated
        /// again each time.
        /// </summary>
        public string GetSymbolsString()
        {
            StringBuilder sb = new StringBuilder();
            if (Symbols != null)
            {
                bool firstValue = true;
                foreach (string symbol in Symbols)
                {
                    if (firstValue)
                    {
                        sb.AppendFormat("{0}", symbol);
                        firstValue = false;
                    }
                    else
                    {
                        sb.AppendFormat(", {0}", symbol);
                    }
                }
            }
            return sb.ToString();
        }
    }

    public class UnsubscribeQuotesRequest : Request
    {
        public IEnumerable<string> Symbols { get; set; }

        public UnsubscribeQuotesRequest() : base("Unsubscribe from Quotes")
        {
        }

        /// <summary>
        /// Lets derived requests reuse this shape and formatting under a name of their own.
        /// </summary>
        protected UnsubscribeQuotesRequest(string requestName) : base(requestName)
        {
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            // The symbol list is written only when Symbols is set. The first symbol opens the
            // brace, and the rest follow after ", ".
            if (Symbols != null)
            {
                sb.Append(" (Symbols=");
                bool firstValue = true;
                foreach (string symbol in Symbols)
                {
                    if (firstValue)
                    {
                        sb.AppendFormat("{{{0}", symbol);
                        firstValue = false;
                    }
                    else
                    {
                        sb.AppendFormat(", {0}", symbol);
                    }
                }
            }
            sb.Append("})");
            return sb.ToString();
        }
    }
}
