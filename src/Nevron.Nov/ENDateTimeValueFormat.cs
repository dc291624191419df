namespace Nevron.Nov
{
	/// <summary>
	/// An enumeration specifying various formats of a DateTime instance
	/// </summary>
	public enum ENDateTimeValueFormat
	{
		/// <summary>
		/// Displays only the date with the short date format of the current culture.
		/// </summary>
		Date,
		
		/// <summary>
		/// Displays only the date with the long date format of the current culture.
		/// </summary>
		LongDate,
		
		/// <summary>
		/// Displays only the time with the general time format of the current culture.
		/// </summary>
		Time,
		
		/// <summary>
		/// Displays both the short date and long time with general format of the current 
		/// culture.
		/// </summary>
		DateTime,

		/// <summary>
		/// Displays only the weekday with its full weekday name in the current culture.
		/// </summary>
		WeekDayFullName,

		/// <summary>
		/// Displays only the weekday with its short weekday name in the current culture.
		/// </summary>
		WeekDayShortName,

		/// <summary>
		/// Displays both the long date with long time with 24-hours clock format of the current 
		/// culture.
		/// </summary>
		LongDateLongTime24Hour,

		/// <summary>
		/// Displays both the long date with long time with AM/PM format clock of the current 
		/// culture.
		/// </summary>
		LongDateLongTimeAMPM,
		
		/// <summary>
		/// Displays both the long date with short time with 24-hours clock format of the current 
		/// culture.
		/// </summary>
		LongDateShortTime24Hour,

		/// <summary>
		/// Displays both the long date with short time with AM/PM format clock of the current 
		/// culture.
		/// </summary>
		LongDateShortTimeAMPM,
		
		/// <summary>
		/// Displays both the short date with long time with 24-hours clock format of the current 
		/// culture.
		/// </summary>
		LongTime24Hour,
		
		/// <summary>
		/// Displays only the month with its full name in the current culture.
		/// </summary>
		MonthFullName,

		/// <summary>
		/// Displays both the month with its full name and the day of month in the current culture.
		/// </summary>
		MonthNameAndDay,

		/// <summary>
		/// Displays both the month with its abbreviated name and the year with two digits 
		/// in the current culture.
		/// </summary>
		MonthNameYear2Digit,
		
		/// <summary>
		/// Displays only the month with its short name in the current culture.
		/// </summary>
		MonthShortName,

		/// <summary>
		/// Displays both the short  date with long time with 24-hours clock format of the current 
		/// culture.
		/// </summary>
		ShortDateLongTime24Hour,

		/// <summary>
		/// Displays both the short date with long time with AM/PM format clock of the current 
		/// culture.
		/// </summary>
		ShortDateLongTimeAMPM,

		/// <summary>
		/// Displays both the short date with short time with 24-hours clock format of the current 
		/// culture.
		/// </summary>
		ShortDateShortTime24Hour,

		/// <summary>
		/// Displays both the short date with short time with AM/PM format clock of the current 
		/// culture.
		/// </summary>
		ShortDateShortTimeAMPM,
		
		/// <summary>
		/// Displays only the time with 24-hours clock and short format of the current culture.
		/// </summary>
		ShortTime24Hour,
		
		/// <summary>
		/// Displays only the time with AM/PM format clock and short format of the current culture.
		/// </summary>
		ShortTimeAMPM,
		
		/// <summary>
		/// Displays only the year with four digits.
		/// </summary>
		Year4Digit,

		/// <summary>
		/// Displays only the year with two digits.
		/// </summary>
		Year2Digit,

		/// <summary>
		/// Displays both the quater and year with two digits of the current culture.
		/// </summary>
		QuarterYear2Digit,

		/// <summary>
		/// Displays both the quater and year with four digits of the current culture.
		/// </summary>
		QuarterYear4Digit,

		/// <summary>
		/// Displays both the year and month name of the current culture.
		/// </summary>
		YearAndMonthName,

		/// <summary>
		/// Displays both the week of year and the year, where the year is displayed with two digits of the current culture.
		/// </summary>
		WeekYear2Digit,

		/// <summary>
		/// Displays both the week of year and the year, where the year is displayed with four digits of the current culture.
		/// </summary>
		WeekYear4Digit,

		/// <summary>
		/// Displays both the time: minutes and seconds.
		/// </summary>
		MinuteSecond,

        /// <summary>
        /// Displays both the time: seconds and milliseconds.
        /// </summary>
        SecondMillisecond,
    }
}
