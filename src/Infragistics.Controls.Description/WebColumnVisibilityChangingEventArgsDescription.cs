/*
 * Holds the event args for a column visibility change as a single Detail slot of type
 * WebColumnVisibilityChangingEventArgsDetailDescription. Every set, even with the same reference,
 * calls MarkDirty with "Detail". Its metadata class maps the Type string to this constructor.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Grids;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebColumnVisibilityChangingEventArgsDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebColumnVisibilityChangingEventArgsDescription
	: Description
{
	#region Members

	private WebColumnVisibilityChangingEventArgsDetailDescription _detail;


	#endregion // Members



	[DontObfuscate]
	private static bool __marshalByValue = true;

	/// <summary>
	/// The alias is the Type string without its leading "Web", the same name its metadata stores
	/// under __qualifiedNameTS.
	/// </summary>
	[DontObfuscate]
	private static string __marshalByValueAlias = "ColumnVisibilityChangingEventArgs";

	public virtual string Type
	{ 
		get
		{
			return "WebColumnVisibilityChangingEventArgs";
		}
	}

	public WebColumnVisibilityChangingEventArgsDescription() : base()
	{
	}


	[ClientName("detail")]
	public WebColumnVisibilityChangingEventArgsDetailDescription Detail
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
