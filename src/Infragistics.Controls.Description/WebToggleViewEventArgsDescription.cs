/*
 * Describes toggle view event arguments with a single detail object. Setting Detail stores it and
 * calls MarkDirty("Detail"), and Type returns "WebToggleViewEventArgs".
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebToggleViewEventArgsDescription : Infragistics.Controls.Description.Description
	{
		Infragistics.Controls.Description.WebToggleViewEventArgsDetailDescription _detail;

		public virtual string Type
		{
			get
			{
				return "WebToggleViewEventArgs";
			}
		}
		public WebToggleViewEventArgsDescription()
		{
		}
		[System.Runtime.CompilerServices.ClientName("detail")]
		public Infragistics.Controls.Description.WebToggleViewEventArgsDetailDescription Detail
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
        /// Declared with new to hide any same-named inherited member. The alias
        /// "ToggleViewEventArgs" matches the suffix of the metadata's __qualifiedNameTS entry.
        /// </summary>
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new bool __marshalByValue = true; 
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new string __marshalByValueAlias = "ToggleViewEventArgs";
    }
}
