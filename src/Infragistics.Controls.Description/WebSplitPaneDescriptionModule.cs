/*
 * Registers the dock manager pane module first and then the split pane metadata, both with the
 * same context.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Infragistics.Controls.Description
{
    [DontObfuscate()]
    public class WebSplitPaneDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
			WebDockManagerPaneDescriptionModule.Register(context);
            WebSplitPaneDescriptionMetadata.Register(context);
        }
    }
}
