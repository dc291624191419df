/*
 * Registers the dock manager pane module before the tab group pane metadata, so the base pane type
 * is in the context first.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()]
	public class WebTabGroupPaneDescriptionModule
	{
	    public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
			WebDockManagerPaneDescriptionModule.Register(context);
			WebTabGroupPaneDescriptionMetadata.Register(context);
		}
    }
}
