/*
 * Describes the arguments of a tab header connection event, holding a content pane and a tab
 * header element. Each setter stores its value and calls MarkDirty with the property name.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebTabHeaderConnectionEventArgsDescription : Infragistics.Controls.Description.Description
	{
		Infragistics.Controls.Description.WebContentPaneDescription _pane;
		Infragistics.Controls.Description.WebTabHeaderElementDescription _element;

		/// <summary>
		/// Type is virtual and returns "WebTabHeaderConnectionEventArgs", the key the metadata
		/// class registers the constructor and metadata under.
		/// </summary>
		public virtual string Type
		{
			get
			{
				return "WebTabHeaderConnectionEventArgs";
			}
		}
		public WebTabHeaderConnectionEventArgsDescription()
		{
		}
		[System.Runtime.CompilerServices.ClientName("pane")]
		public Infragistics.Controls.Description.WebContentPaneDescription Pane
		{
			get
			{
				return this._pane;
			}
			set
			{
				this._pane = value;
				MarkDirty("Pane");
			}
		}
		[System.Runtime.CompilerServices.ClientName("element")]
		public Infragistics.Controls.Description.WebTabHeaderElementDescription Element
		{
			get
			{
				return this._element;
			}
			set
			{
				this._element = value;
				MarkDirty("Element");
			}
		}

    }
}
