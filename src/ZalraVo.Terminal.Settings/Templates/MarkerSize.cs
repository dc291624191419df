/*
 * Names the three marker sizes, from small to large.
 */
namespace ZalraVo.Terminal.Settings.Templates
{
    public enum MarkerSize
    {
        Small,
        Medium,
        Large
    }
}
