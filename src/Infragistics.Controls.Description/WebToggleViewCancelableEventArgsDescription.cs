/*
 * Describes cancelable toggle view event arguments that hold one detail object. Setting Detail
 * stores it and calls MarkDirty("Detail"), and Type returns "WebToggleViewCancelableEventArgs".
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebToggleViewCancelableEventArgsDescription : Infragistics.Controls.Description.Description
	{
		Infragistics.Controls.Description.WebToggleViewCancelableEventArgsDetailDescription _detail;

		public virtual string Type
		{
			get
			{
				return "WebToggleViewCancelableEventArgs";
			}
		}
		public WebToggleViewCancelableEventArgsDescription()
		{
		}
		[System.Runtime.CompilerServices.ClientName("detail")]
		public Infragistics.Controls.Description.WebToggleViewCancelableEventArgsDetailDescription Detail
		{
			get
			{
				return this._detail;
			}
			set
			{
				this._detail = value;
				MarkDirty("Detail");
			}
		}

        /// <summary>
        /// These static fields are declared with new, so they hide any same-named inherited member.
        /// The alias matches the ToggleViewCancelableEventArgs name in the metadata's
        /// __qualifiedNameTS entry.
        /// </summary>
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new bool __marshalByValue = true; 
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new string __marshalByValueAlias = "ToggleViewCancelableEventArgs";
    }
}
