namespace Nevron.Nov
{
	/// <summary>
	/// Specifies how one object is aligned to another object in a Dock element.
	/// </summary>
	public enum ENRelativeAlignment
	{
		/// <summary>
		/// Aligns items so that they are positioned at the left of an object or above
		/// or below that object.
		/// </summary>
		Near,
		/// <summary>
		/// Aligns items so that they are positioned around an object at its center.
		/// </summary>
		Center,
		/// <summary>
		/// Aligns items so they are positioned at the right of an object or above
		/// or below that object.
		/// </summary>
		Far,
	}
}
