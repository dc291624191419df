/*
 * Describes a tab panel with no settings of its own; Type returns "WebTabPanel", its registration
 * key.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebTabPanelDescription : Infragistics.Controls.Description.Description
	{
		public virtual string Type
		{
			get
			{
				return "WebTabPanel";
			}
		}
		public WebTabPanelDescription()
		{
		}

    }
}
