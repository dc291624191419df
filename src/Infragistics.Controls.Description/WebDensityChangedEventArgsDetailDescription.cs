/*
 * Describes the detail of a density change as two strings, the density before and after, added to
 * the fields of WebBaseEventArgsDetailDescription. Each setter stores its value and calls
 * MarkDirty with its property name.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Grids;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDensityChangedEventArgsDetailDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebDensityChangedEventArgsDetailDescription
	: WebBaseEventArgsDetailDescription
{
	#region Members

	/// <summary>
	/// Plain strings with no check here; the metadata lists Comfortable, Cosy and Compact as the
	/// names for both values.
	/// </summary>
	private string _oldDensity;

	private string _newDensity;


	#endregion // Members



	[DontObfuscate]
	private static bool __marshalByValue = true;

	[DontObfuscate]
	private static string __marshalByValueAlias = "DensityChangedEventArgsDetail";

	public override string Type
	{ 
		get
		{
			return "WebDensityChangedEventArgsDetail";
		}
	}

	public WebDensityChangedEventArgsDetailDescription() : base()
	{
	}

	[ClientName("oldDensity")]
	public string OldDensity
	{
		get
		{
			return this._oldDensity;
		}
		set
		{
			this._oldDensity = value;
			this.MarkDirty("OldDensity");
		}
	}

	[ClientName("newDensity")]
	public string NewDensity
	{
		get
		{
			return this._newDensity;
		}
		set
		{
			this._newDensity = value;
			this.MarkDirty("NewDensity");
		}
	}



	#region Private Members

	#endregion // Private Members
}
