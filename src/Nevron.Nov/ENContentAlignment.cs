namespace Nevron.Nov
{
	/// <summary>
	/// Specifies how content should be aligned within its container.
	/// </summary>
	public enum ENContentAlignment
	{
		/// <summary>
		/// Align content to the top left corner.
		/// </summary>
		TopLeft,

		/// <summary>
		/// Align content vertically to the top edge.
		/// </summary>
		TopCenter,

		/// <summary>
		/// Align content vertically to the top right corner.
		/// </summary>
		TopRight,

		/// <summary>
		/// Align content horizontally to the left edge.
		/// </summary>
		MiddleLeft,

		/// <summary>
		/// Center content vertically and horizontally.
		/// </summary>
		MiddleCenter,

		/// <summary>
		/// Align content horizontally to the right edge.
		/// </summary>
		MiddleRight,

		/// <summary>
		/// Align content horizontally to the bottom left corner.
		/// </summary>
		BottomLeft,

		/// <summary>
		/// Align content vertically to the bottom edge.
		/// </summary>
		BottomCenter,

		/// <summary>
		/// Align content horizontally to the bottom right corner.
		/// </summary>
		BottomRight,
	}

}
