namespace Nevron.Nov
{
	/// <summary>
	/// This comparison operators specify the general types of comparison that can be used when comparing to values.
	/// </summary>
	public enum ENComparisonOperator
	{
		/// <summary>
		///  Equality condition: Value = CompareTo (the source value is equal to the uses specified value).
		/// </summary>
		Equals,

		/// <summary>
		/// Inequality condition: Value != CompareTo (the source value is not equal to the uses specified value).
		/// </summary>
		NotEquals,

		/// <summary>
		/// Relational less than condition: Value &lt; CompareTo (the source value is less than the uses specified value).
		/// </summary>
		LessThan,

		/// <summary>
		/// Relational greater than condition: Value &gt;CompareTo (the source value is greater than the uses specified value).
		/// </summary>
		GreaterThan,

		/// <summary>
		/// Relational less than or equal to than condition: Value &lt;= CompareTo (the source value is less than or equal to the uses specified value).
		/// </summary>
		LessThanOrEqualTo,

		/// <summary>
		/// Relational greater than or equal to condition: Value &gt;= CompareTo (the source value is greater than or equal to the uses specified value).
		/// </summary>
		GreaterThanOrEqualTo,
	}

}
