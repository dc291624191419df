/*
 * Only Open (2) and Closed (3) are named, so 0 is not a named member.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum SessionStatus
    {
        Open = 2,
        Closed = 3
    }
}
