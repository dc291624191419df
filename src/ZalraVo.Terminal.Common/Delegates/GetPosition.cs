/*
 * Delegate mapping a WPF IInputElement to a System.Windows.Point value.
 */
using System.Windows;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate Point GetPosition(IInputElement element);
}
