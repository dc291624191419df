
/*
 * Describes one quote subscription: its name, its frequency filter in milliseconds, the depth in
 * use against its depth limit, and the stream compression. ToString renders all five values as a
 * single semicolon-separated line.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class SubscriptionInfo
    {
        public string Name { get; set; }
        public double FrequencyFilterInMs { get; set; }
        public int UsedDepth { get; set; }
        public int DepthLimit { get; set; }
        public QuoteStreamCompressionType Compression { get; set; }

        public override string ToString()
        {
            return $"Name = {Name}; FrequencyFilterInMs = {FrequencyFilterInMs}; UsedDepth = {UsedDepth}; DepthLimit = {DepthLimit}; Compression = {Compression}";
        }
    }
}
