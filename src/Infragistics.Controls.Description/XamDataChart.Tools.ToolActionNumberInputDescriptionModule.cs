using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontObfuscate]
    public class ToolActionNumberInputDescriptionModule
    {
        /// <summary>
        /// Registers the ToolAction base module before the number input metadata; the base call
        /// also brings in the event-argument descriptions.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            ToolActionDescriptionModule.Register(context);
            ToolActionNumberInputDescriptionMetadata.Register(context);
        }
    }
}
