/*
 * Registers the grid's description types with a context: the column module first, then the grid
 * metadata.
 */
using Infragistics.Controls.Interactions;
using System.Runtime.CompilerServices;



namespace Infragistics.Controls.Description
{
    [DontObfuscate]
    public class WebGridDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
			
			WebColumnDescriptionModule.Register(context);
			WebGridDescriptionMetadata.Register(context);
			
        }
    }
}
