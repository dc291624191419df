/*
 * Describes the detail of a toggle view event, adding an id to WebBaseEventArgsDetailDescription.
 * The Id setter stores the value and calls MarkDirty("Id"), and Type is overridden to return
 * "WebToggleViewEventArgsDetail".
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebToggleViewEventArgsDetailDescription : Infragistics.Controls.Description.WebBaseEventArgsDetailDescription
	{
		string _id;

		public override string Type
		{
			get
			{
				return "WebToggleViewEventArgsDetail";
			}
		}
		public WebToggleViewEventArgsDetailDescription()
		{
		}
		[System.Runtime.CompilerServices.ClientName("id")]
		public string Id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
				MarkDirty("Id");
			}
		}

        /// <summary>
        /// Declared with new to hide any same-named inherited member, with the alias
        /// "ToggleViewEventArgsDetail".
        /// </summary>
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new bool __marshalByValue = true; 
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new string __marshalByValueAlias = "ToggleViewEventArgsDetail";
    }
}
