/*
 * Registers the tab header element by delegating to
 * WebTabHeaderElementDescriptionMetadata.Register with the same context.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()]
	public class WebTabHeaderElementDescriptionModule
	{
	    public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
			WebTabHeaderElementDescriptionMetadata.Register(context);
		}
    }
}
