/*
 * Plain holder for a reduction's version text, id, display name and type, with no behavior.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoReductionDescriptor
    {
        public string ApiVersionStr { get; set; }

        public string Id { get; set; }

        public string DisplayName { get; set; }

        public AlgoReductionType Type { get; set; }
    }
}
