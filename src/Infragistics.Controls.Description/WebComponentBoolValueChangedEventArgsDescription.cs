/*
 * Describes event args whose Detail carries the new bool value of a change. The setter stores the
 * value and calls MarkDirty with "Detail" on every assignment, even when the value is unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebComponentBoolValueChangedEventArgsDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebComponentBoolValueChangedEventArgsDescription
	: Description
{
	#region Members

	/// <summary>
	/// Defaults to false until set, so an unset Detail reads the same as an explicit false.
	/// </summary>
	private bool _detail;


	#endregion // Members


	public virtual string Type
	{ 
		get
		{
			return "WebComponentBoolValueChangedEventArgs";
		}
	}

	public WebComponentBoolValueChangedEventArgsDescription() : base()
	{
	}


	/// <summary>
	/// Gets/Sets the new value that is the result of the change.
	/// </summary>
	[ClientName("detail")]
	public bool Detail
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
