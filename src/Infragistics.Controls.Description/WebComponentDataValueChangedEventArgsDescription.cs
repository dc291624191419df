/*
 * Describes event args whose Detail carries the new value of a change as a plain Object. Its
 * metadata types Detail as "Unknown", since the C# type does not narrow it.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebComponentDataValueChangedEventArgsDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebComponentDataValueChangedEventArgsDescription
	: Description
{
	#region Members

	/// <summary>
	/// Null until set; the setter accepts null and still calls MarkDirty.
	/// </summary>
	private Object _detail;


	#endregion // Members


	public virtual string Type
	{ 
		get
		{
			return "WebComponentDataValueChangedEventArgs";
		}
	}

	public WebComponentDataValueChangedEventArgsDescription() : base()
	{
	}


	/// <summary>
	/// Gets/Sets the new value that is the result of the change.
	/// </summary>
	[ClientName("detail")]
	public Object Detail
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
