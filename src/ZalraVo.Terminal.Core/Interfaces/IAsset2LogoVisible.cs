/*
 * Declares one read-only flag that implementers expose about a logo.
 */
namespace ZalraVo.Terminal.Core.Interfaces
{
    public interface IAsset2LogoVisible
    {
        bool IsAsset2LogoVisible { get; }
    }
}
