/*
 * Describes a theme controller with no settings of its own; Type returns "WebThemeController", the
 * key its metadata registers.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebThemeControllerDescription : Infragistics.Controls.Description.Description
	{
		public virtual string Type
		{
			get
			{
				return "WebThemeController";
			}
		}
		public WebThemeControllerDescription()
		{
		}

    }
}
