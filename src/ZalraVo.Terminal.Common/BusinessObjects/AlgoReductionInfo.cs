/*
 * Pairs a reduction key with its descriptor; nothing checks either for null.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoReductionInfo
    {
        public AlgoReductionKey Key { get; set; }

        public AlgoReductionDescriptor Descriptor { get; set; }
    }
}
