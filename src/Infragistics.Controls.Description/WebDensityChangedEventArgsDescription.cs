/*
 * Describes the event args raised for a display density change, holding one Detail slot of type
 * WebDensityChangedEventArgsDetailDescription. The setter stores the reference as given and calls
 * MarkDirty with "Detail".
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Grids;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDensityChangedEventArgsDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebDensityChangedEventArgsDescription
	: Description
{
	#region Members

	private WebDensityChangedEventArgsDetailDescription _detail;


	#endregion // Members



	[DontObfuscate]
	private static bool __marshalByValue = true;

	/// <summary>
	/// The alias drops the "Web" prefix of Type, matching the __qualifiedNameTS entry of its
	/// metadata.
	/// </summary>
	[DontObfuscate]
	private static string __marshalByValueAlias = "DensityChangedEventArgs";

	public virtual string Type
	{ 
		get
		{
			return "WebDensityChangedEventArgs";
		}
	}

	public WebDensityChangedEventArgsDescription() : base()
	{
	}


	[ClientName("detail")]
	public WebDensityChangedEventArgsDetailDescription Detail
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			this.MarkDirty("Detail");
		}
	}



	#region Private Members

	#endregion // Private Members
}
