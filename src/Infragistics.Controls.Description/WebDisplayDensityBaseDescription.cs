/*
 * Describes the display density base as a density name plus an event reference string for density
 * changes. Each setter stores its value and calls MarkDirty with the C# property name, not the
 * client name.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Grids;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDisplayDensityBaseDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebDisplayDensityBaseDescription
	: Description
{
	#region Members

	private string _displayDensity;

	/// <summary>
	/// Backs OnDensityChangedRef despite the shorter name; the metadata types that property as
	/// "EventRef::onDensityChanged:customEvent".
	/// </summary>
	private string _onDensityChanged;


	#endregion // Members


	public virtual string Type
	{ 
		get
		{
			return "WebDisplayDensityBase";
		}
	}

	public WebDisplayDensityBaseDescription() : base()
	{
	}


	[ClientName("displayDensity")]
	public string DisplayDensity
	{
		get
		{
			return this._displayDensity;
		}
		set
		{
			this._displayDensity = value;
			this.MarkDirty("DisplayDensity");
		}
	}

	[NativeProperty]
	[ClientName("onDensityChangedRef")]
	public string OnDensityChangedRef
	{
		get
		{
			return this._onDensityChanged;
		}
		set
		{
			this._onDensityChanged = value;
			this.MarkDirty("OnDensityChangedRef");
		}
	}

}
