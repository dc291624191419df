/*
 * Describes a tabs control with an alignment, an activation and a change event reference, each
 * stored as a string. Every setter calls MarkDirty with its property name.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebTabsDescription : Infragistics.Controls.Description.Description
	{
		string _alignment;
		string _activation;
		string _change;

		public virtual string Type
		{
			get
			{
				return "WebTabs";
			}
		}
		public WebTabsDescription()
		{
		}
		[System.Runtime.CompilerServices.ClientName("alignment")]
		public string Alignment
		{
			get
			{
				return this._alignment;
			}
			set
			{
				this._alignment = value;
				MarkDirty("Alignment");
			}
		}
		[System.Runtime.CompilerServices.ClientName("activation")]
		public string Activation
		{
			get
			{
				return this._activation;
			}
			set
			{
				this._activation = value;
				MarkDirty("Activation");
			}
		}
		/// <summary>
		/// ChangeRef is backed by the field _change. Its client name "changeRef" pairs with the
		/// "EventRef::change" metadata entry.
		/// </summary>
		[System.Runtime.CompilerServices.NativeProperty()]
		[System.Runtime.CompilerServices.ClientName("changeRef")]
		public string ChangeRef
		{
			get
			{
				return this._change;
			}
			set
			{
				this._change = value;
				MarkDirty("ChangeRef");
			}
		}

    }
}
