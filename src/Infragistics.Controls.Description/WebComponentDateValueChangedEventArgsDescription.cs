/*
 * Describes event args whose Detail carries the new DateTime value of a change. The setter stores
 * the value and calls MarkDirty with "Detail" on every assignment.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebComponentDateValueChangedEventArgsDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebComponentDateValueChangedEventArgsDescription
	: Description
{
	#region Members

	/// <summary>
	/// Holds default(DateTime), DateTime.MinValue, until set, and the getter returns that value as
	/// is.
	/// </summary>
	private DateTime _detail;


	#endregion // Members


	public virtual string Type
	{ 
		get
		{
			return "WebComponentDateValueChangedEventArgs";
		}
	}

	public WebComponentDateValueChangedEventArgsDescription() : base()
	{
	}


	/// <summary>
	/// Gets/Sets the new value that is the result of the change.
	/// </summary>
	[ClientName("detail")]
	public DateTime Detail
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

}
