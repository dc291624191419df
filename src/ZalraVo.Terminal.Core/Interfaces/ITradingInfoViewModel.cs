/*
 * Exposes one integer that implementers supply as their main sort key.
 */
namespace ZalraVo.Terminal.Core.Interfaces;

public interface ITradingInfoViewModel
{
    int MainSortOrder { get; }
}
