using System;

namespace Nevron.Nov
{
	/// <summary>
	/// An enumeration specifying the various components of a DateTime instance. 
	/// </summary>
	public enum ENDateTimeComponent
	{
		/// <summary>
		/// No component.
		/// </summary>
		None		= 0x0000,

		/// <summary>
		/// The DateTime's year.
		/// </summary>
		Year		= 0x0001,		

		/// <summary>
		/// The DateTime's month.
		/// </summary>
		Month		= 0x0002,		

		/// <summary>
		/// The DateTime's day.
		/// </summary>
		Day			= 0x0004,			

		/// <summary>
		/// The DateTime's date (i.e. year, month, day).
		/// </summary>
		Date		= Year | Month | Day,	

		/// <summary>
		/// The DateTime's hour.
		/// </summary>
		Hour		= 0x0008,	

		/// <summary>
		/// The DateTime's minute.
		/// </summary>
		Minute		= 0x0010,		

		/// <summary>
		/// The DateTime's second.
		/// </summary>
		Second		= 0x0020,		

		/// <summary>
		/// The DateTime's millisecond.
		/// </summary>
		Millisecond = 0x0040,		

		/// <summary>
		/// The DateTime's time (i.e. hour, minute, second, millisecond).
		/// </summary>
		Time		= Hour | Minute | Second | Millisecond,		

		/// <summary>
		/// All DateTime components.
		/// </summary>
		All			= Year | Month | Day | Hour | Minute | Second | Millisecond,
	}
}
