namespace Nevron.Nov
{
	/// <summary>
	/// Defines the vertical alignment characteristics to apply to an element when it is composed within a layout.
	/// </summary>
	public enum ENVerticalAlignment
	{
		/// <summary>
		/// The element is aligned to the top of the layout slot it has been allotted. 
		/// </summary>
		Top,

		/// <summary>
		/// The element is centered within the layout slot it has been allotted. 
		/// </summary>
		Center,
		
		/// <summary>
		/// The element is aligned to the bottom of the layout slot it has been allotted. 
		/// </summary>
		Bottom,
	}
}
