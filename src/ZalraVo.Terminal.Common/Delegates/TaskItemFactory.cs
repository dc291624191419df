/*
 * Parameterless delegate returning a Task; invoking it yields the task to await.
 */
using System.Threading.Tasks;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate Task TaskItemFactory();
}
