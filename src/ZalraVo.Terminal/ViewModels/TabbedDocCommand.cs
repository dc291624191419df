/*
 * Static routed commands for minimizing, maximizing and detaching tabbed documents, shared by
 * every binding.
 */
using System.Windows.Input;

namespace ZalraVo.Terminal.ViewModels
{

    public class TabbedDocCommand
    {
        public static RoutedCommand MinimizeRoutedCommand = new RoutedCommand();
        public static RoutedCommand MaximizeRoutedCommand = new RoutedCommand();
        public static RoutedCommand DetachRoutedCommand = new RoutedCommand();
    }
}
