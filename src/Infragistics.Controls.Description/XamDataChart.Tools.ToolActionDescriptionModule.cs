/*
 * Module entry point that forwards the context to ToolActionDescriptionMetadata.Register; the
 * subclass modules call it before their own metadata.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontObfuscate]
    public class ToolActionDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            ToolActionDescriptionMetadata.Register(context);
        }
    }
}
