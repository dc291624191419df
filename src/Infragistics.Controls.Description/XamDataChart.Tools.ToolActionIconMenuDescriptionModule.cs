using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontObfuscate]
    public class ToolActionIconMenuDescriptionModule
    {
        /// <summary>
        /// Unlike the other tool action modules, this one does not call the base module first.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            // Registers only the icon menu type itself.
            ToolActionIconMenuDescriptionMetadata.Register(context);
        }
    }
}
