/*
 * Handler taking one StatusGroupsScheduleEventArgs object and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void StatusGroupsScheduleHandler(StatusGroupsScheduleEventArgs e);
}
