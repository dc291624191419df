/*
 * Pairs a symbol string with an optional numeric value that may be null.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class MobileHubSymbol
    {
        public string Symbol { get; set; }

        public double? Value { get; set; }
    }
}
