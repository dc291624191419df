using System;

namespace Nevron.Nov
{
	/// <summary>
	/// An enumeration specifying the various information available about an instance of the 
	/// ENDateTimeValueFormat enumeration.
	/// </summary>
	public enum ENDateTimeValueFormatInfo
	{
		/// <summary>
		/// Time information isavailbale.
		/// </summary>
		Time		= 0x0001,
		
		/// <summary>
		/// Date information is available.
		/// </summary>
		Date		= 0x0002,
		
		/// <summary>
		/// Time and Date information is available.
		/// </summary>
		DateTime	= (Time | Date),
	}
}
