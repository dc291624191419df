/*
 * Describes a toast with an open flag, a display time and a keep-open flag. Each setter stores its
 * value and calls MarkDirty with the property name, and Type returns "WebToast".
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebToastDescription : Infragistics.Controls.Description.Description
	{
		bool _open;
		/// <summary>
		/// Stored as a double to match the Number:double metadata entry; no unit or range is
		/// enforced here.
		/// </summary>
		double _displayTime;
		bool _keepOpen;

		public virtual string Type
		{
			get
			{
				return "WebToast";
			}
		}
		public WebToastDescription()
		{
		}
		[System.Runtime.CompilerServices.ClientName("open")]
		public bool Open
		{
			get
			{
				return this._open;
			}
			set
			{
				this._open = value;
				MarkDirty("Open");
			}
		}
		[System.Runtime.CompilerServices.ClientName("displayTime")]
		public double DisplayTime
		{
			get
			{
				return this._displayTime;
			}
			set
			{
				this._displayTime = value;
				MarkDirty("DisplayTime");
			}
		}
		[System.Runtime.CompilerServices.ClientName("keepOpen")]
		public bool KeepOpen
		{
			get
			{
				return this._keepOpen;
			}
			set
			{
				this._keepOpen = value;
				MarkDirty("KeepOpen");
			}
		}

    }
}
