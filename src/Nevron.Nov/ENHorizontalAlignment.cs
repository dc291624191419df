namespace Nevron.Nov
{
	/// <summary>
	/// Defines the horizontal alignment characteristics to apply to an element when it is composed within a layout.
	/// </summary>
	public enum ENHorizontalAlignment
	{
		/// <summary>
		/// The element is aligned to the left of the layout slot it has been allotted. 
		/// </summary>
		Left,

		/// <summary>
		/// The element is centered within the layout slot it has been allotted. 
		/// </summary>
		Center,

		/// <summary>
		/// The element is aligned to the right of the layout slot it has been allotted. 
		/// </summary>
		Right,
	}
}
