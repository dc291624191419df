using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontObfuscate]
    public class ToolActionIconMenuDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            // Registers the base and the menu base first so the inherited types and events are
            // known before the subclass.
            ToolActionDescriptionModule.Register(context);
            ToolActionMenuBaseDescriptionMetadata.Register(context);
            ToolActionIconMenuDescriptionMetadata.Register(context);
        }
    }
}
