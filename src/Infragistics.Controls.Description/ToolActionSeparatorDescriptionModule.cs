/*
 * Registers the base ToolAction descriptions first and then the separator's, so one call leaves a
 * context knowing both types.
 */
namespace Infragistics.Controls.Description
{
    using System.Runtime.CompilerServices;

    [DontObfuscate]
    public class ToolActionSeparatorDescriptionModule
    {
        #region Public Methods
        public static void Register(TypeDescriptionContext context)
        {
            ToolActionDescriptionModule.Register(context);
            ToolActionSeparatorDescriptionMetadata.Register(context);
        }

        #endregion
    }
}
