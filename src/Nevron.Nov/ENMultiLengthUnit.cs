namespace Nevron.Nov
{
	/// <summary>
	/// An enumeration specifying the various units of an NMultiLength instance. 
	/// </summary>
	public enum ENMultiLengthUnit
	{
		/// <summary>
		/// Represents a value given in percentage of the width or height of its parent.
		/// </summary>
		Percentage,

		/// <summary>
		/// Represents a value given in Device independant pixels (Dip).
		/// </summary>
		Dip
	}
}
