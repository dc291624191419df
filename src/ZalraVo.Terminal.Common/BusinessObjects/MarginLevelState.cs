/*
 * Margin level states: Normal (0), then MarginCall, then StopOut.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum MarginLevelState
    {
        Normal, MarginCall, StopOut
    }
}
