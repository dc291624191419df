/*
 * Exposes a read-only string Header for implementers to supply.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IHeader
    {
        string Header { get; }
    }
}
