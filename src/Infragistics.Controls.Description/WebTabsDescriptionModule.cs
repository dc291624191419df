/*
 * Registers the tab and tab panel modules before the tabs metadata, so a tabs registration also
 * brings in both child types.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()]
	public class WebTabsDescriptionModule
	{
	    public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
			WebTabDescriptionModule.Register(context);
			WebTabPanelDescriptionModule.Register(context);
			WebTabsDescriptionMetadata.Register(context);
		}
    }
}
