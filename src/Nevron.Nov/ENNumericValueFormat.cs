namespace Nevron.Nov
{
	/// <summary>
	/// An enumeration specifying various formats of a numeric value.
	/// </summary>
	public enum ENNumericValueFormat
	{
		/// <summary>
		/// General number format.
		/// </summary>
		General,

		/// <summary>
		/// Limited number format, precision up to 3 significant digits.
		/// </summary>
		LimitedPrecision3,

		/// <summary>
		/// Limited number format, precision up to 6 significant digits.
		/// </summary>
		LimitedPrecision6,

        /// <summary>
        /// Currency format.
        /// </summary>
        Currency,

        /// <summary>
        /// Scientific format.
        /// </summary>
        Scientific,

		/// <summary>
		/// Percentage format.
		/// </summary>
		Percentage,

		/// <summary>
		/// Arabic format.
		/// </summary>
		Arabic,

		/// <summary>
		/// Arabic dash format.
		/// </summary>
		ArabicDash,

		/// <summary>
		/// Alpha Lower format.
		/// </summary>
		AlphaLower,

		/// <summary>
		/// Alpha Upper format.
		/// </summary>
		AlphaUpper,

		/// <summary>
		/// Lower Roman format.
		/// </summary>
		RomanLower,

		/// <summary>
		/// Upper Roman format.
		/// </summary>
		RomanUpper,

		/// <summary>
		/// Ordinal format. (for example 1st, 2nd, 3rd)
		/// </summary>
		Ordinal,

		/// <summary>
		/// Cardinal text format. (for example one, two, three)
		/// </summary>
		CardinalText,

		/// <summary>
		/// Cardinal ordinal format. (for example first, second, third)
		/// </summary>
		OrdText,

		/// <summary>
		/// Dollar text format. (for example one hundred dollars)
		/// </summary>
		DollarText,
	}
}
