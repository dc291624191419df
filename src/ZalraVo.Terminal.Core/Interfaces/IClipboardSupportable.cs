/*
 * Lets an object return its own text form for copying to the clipboard.
 */
namespace ZalraVo.Terminal.Core.Interfaces;

public interface IClipboardSupportable
{
    string ToClipboardString();
}
