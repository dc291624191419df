namespace Nevron.Nov
{
	/// <summary>
	/// An enumeration specifying the various DateTime units.
	/// </summary>
	public enum ENDateTimeUnit
	{
		/// <summary>
		/// Century.
		/// </summary>
		Century,

		/// <summary>
		/// Decade.
		/// </summary>
		Decade,
		
		/// <summary>
		/// Year.
		/// </summary>
		Year,

		/// <summary>
		/// HalfYear.
		/// </summary>
		HalfYear,
		
		/// <summary>
		/// Quarter.
		/// </summary>
		Quarter,
		
		/// <summary>
		/// Month.
		/// </summary>
		Month,
		
		/// <summary>
		/// Week.
		/// </summary>
		Week,
		
		/// <summary>
		/// Day.
		/// </summary>
		Day,
		
		/// <summary>
		/// HalfDay.
		/// </summary>
		HalfDay,

		/// <summary>
		/// Hour.
		/// </summary>
		Hour,
		
		/// <summary>
		/// Minute.
		/// </summary>
		Minute,

		/// <summary>
		/// Second.
		/// </summary>
		Second,
		
		/// <summary>
		/// Millisecond.
		/// </summary>
		Millisecond,
		
		/// <summary>
		/// Tick.
		/// </summary>
		Tick,
	}
}
