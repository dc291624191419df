/*
 * Compression choices. Unknown, Compact and Default sit apart at 100 to 102.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum QuoteStreamCompressionType
    {
        WithoutCompression = 0,
        Snappy = 1,
        Unknown = 100,
        Compact = 101,
        Default = 102,
    }
}
