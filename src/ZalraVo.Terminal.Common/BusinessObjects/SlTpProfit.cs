/*
 * Carries a list of text lines that starts empty rather than null, so callers can add to it at
 * once.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class SlTpProfit
    {
        public List<string> InfoLines { get; set; } = new List<string>();
    }
}
