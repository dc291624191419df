/*
 * Describes one input a plugin declares; ErrorCode marks a problem with it, and
 * DataSeriesBaseTypeFullName names its series type.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoInputDescriptor : IAlgoPropertyDescriptor
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public AlgoPropertyErrorCode ErrorCode { get; set; }

        public string DataSeriesBaseTypeFullName { get; set; }
    }
}
