/*
 * Registers the toast type by forwarding the context to WebToastDescriptionMetadata.Register.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()]
	public class WebToastDescriptionModule
	{
	    public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
			WebToastDescriptionMetadata.Register(context);
		}
    }
}
