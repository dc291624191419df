/*
 * Registers the tab panel type by passing the context on to
 * WebTabPanelDescriptionMetadata.Register.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()]
	public class WebTabPanelDescriptionModule
	{
	    public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
			WebTabPanelDescriptionMetadata.Register(context);
		}
    }
}
