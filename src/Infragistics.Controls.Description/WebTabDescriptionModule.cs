/*
 * Registers the tab description type with a context by passing it straight to
 * WebTabDescriptionMetadata.Register.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()]
	public class WebTabDescriptionModule
	{
	    public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
			WebTabDescriptionMetadata.Register(context);
		}
    }
}
