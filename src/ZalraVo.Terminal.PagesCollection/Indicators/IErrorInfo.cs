/*
 * Exposes an error flag that both implementers and callers can set.
 */
namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public interface IErrorInfo
    {
        bool HasError { get; set; }
    }
}
