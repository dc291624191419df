/*
 * Contract for an algo property with a settable id, display name and AlgoPropertyErrorCode.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public interface IAlgoPropertyDescriptor
    {
        string Id { get; set; }
        string DisplayName { get; set; }
        AlgoPropertyErrorCode ErrorCode { get; set; }
    }
}
