/*
 * Registers the checkbox base module before the switch metadata, so one call sets up both with the
 * context.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Infragistics.Controls.Description
{
    [DontObfuscate()]
    public class WebSwitchDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
			WebCheckboxBaseDescriptionModule.Register(context);
            WebSwitchDescriptionMetadata.Register(context);
        }
    }
}
