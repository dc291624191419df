/*
 * Request to subscribe to bars for several symbols at once, with each entry carrying that symbol's
 * bar parameters.
 */
using System.Collections.Generic;
using System.Text;

namespace ZalraVo.Terminal.Common.Requests
{
    public class SubscribeBarsRequest : Request
    {
        public IEnumerable<BarParametersBySymbol> Entries { get; set; }

        public SubscribeBarsRequest()
            : base("Subscribe to Bars")
        {
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            // Each entry is written through its own ToString after the base text; Entries must be
            // non-null when logging.
            foreach (var entry in Entries)
            {
                sb.AppendFormat(" {0};)", entry);
            }
            return sb.ToString();
        }
    }
}
