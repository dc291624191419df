/*
 * Describes a toggle directive by an id and five string references to its opened, opening, closed,
 * closing and appended events. Each setter stores the value and then calls MarkDirty with the
 * property name. Type returns "WebToggleDirective" to match the metadata key.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebToggleDirectiveDescription : Infragistics.Controls.Description.Description
	{
		string _id;
		/// <summary>
		/// Backing fields drop the Ref suffix of their properties, so _opened backs OpenedRef,
		/// _closing backs ClosingRef, and so on.
		/// </summary>
		string _opened;
		string _opening;
		string _closed;
		string _closing;
		string _appended;

		public virtual string Type
		{
			get
			{
				return "WebToggleDirective";
			}
		}
		public WebToggleDirectiveDescription()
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
		/// Each Ref property carries NativeProperty and a client name ending in Ref, and its
		/// metadata entry is an EventRef tagged customEvent.
		/// </summary>
		[System.Runtime.CompilerServices.NativeProperty()]
		[System.Runtime.CompilerServices.ClientName("openedRef")]
		public string OpenedRef
		{
			get
			{
				return this._opened;
			}
			set
			{
				this._opened = value;
				MarkDirty("OpenedRef");
			}
		}
		[System.Runtime.CompilerServices.NativeProperty()]
		[System.Runtime.CompilerServices.ClientName("openingRef")]
		public string OpeningRef
		{
			get
			{
				return this._opening;
			}
			set
			{
				this._opening = value;
				MarkDirty("OpeningRef");
			}
		}
		[System.Runtime.CompilerServices.NativeProperty()]
		[System.Runtime.CompilerServices.ClientName("closedRef")]
		public string ClosedRef
		{
			get
			{
				return this._closed;
			}
			set
			{
				this._closed = value;
				MarkDirty("ClosedRef");
			}
		}
		[System.Runtime.CompilerServices.NativeProperty()]
		[System.Runtime.CompilerServices.ClientName("closingRef")]
		public string ClosingRef
		{
			get
			{
				return this._closing;
			}
			set
			{
				this._closing = value;
				MarkDirty("ClosingRef");
			}
		}
		[System.Runtime.CompilerServices.NativeProperty()]
		[System.Runtime.CompilerServices.ClientName("appendedRef")]
		public string AppendedRef
		{
			get
			{
				return this._appended;
			}
			set
			{
				this._appended = value;
				MarkDirty("AppendedRef");
			}
		}

    }
}
