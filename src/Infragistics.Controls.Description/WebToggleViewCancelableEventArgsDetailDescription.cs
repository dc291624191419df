/*
 * Describes the detail of a cancelable toggle view event, adding no properties to its base
 * WebCancelableBrowserEventArgsDetailDescription. It overrides Type to return its own registration
 * key and hides the static marshalling fields with new, giving the alias
 * "ToggleViewCancelableEventArgsDetail".
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebToggleViewCancelableEventArgsDetailDescription : Infragistics.Controls.Description.WebCancelableBrowserEventArgsDetailDescription
	{
		public override string Type
		{
			get
			{
				return "WebToggleViewCancelableEventArgsDetail";
			}
		}
		public WebToggleViewCancelableEventArgsDetailDescription()
		{
		}

        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new bool __marshalByValue = true; 
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new string __marshalByValueAlias = "ToggleViewCancelableEventArgsDetail";
    }
}
