/*
 * Describes a tab header element with a single drag service reference. The setter stores the value
 * and calls MarkDirty("DragService"), and Type returns "WebTabHeaderElement" to match its metadata
 * key.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebTabHeaderElementDescription : Infragistics.Controls.Description.Description
	{
		Infragistics.Controls.Description.WebDragServiceDescription _dragService;

		public virtual string Type
		{
			get
			{
				return "WebTabHeaderElement";
			}
		}
		public WebTabHeaderElementDescription()
		{
		}
		[System.Runtime.CompilerServices.ClientName("dragService")]
		public Infragistics.Controls.Description.WebDragServiceDescription DragService
		{
			get
			{
				return this._dragService;
			}
			set
			{
				this._dragService = value;
				MarkDirty("DragService");
			}
		}

    }
}
