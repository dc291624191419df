namespace Nevron.Nov
{
	/// <summary>
	/// Specifies a local file path notation.
	/// </summary>
	public enum ENUriLocalPathNotation
	{
		/// <summary>
		/// Windows path notation.
		/// </summary>
		Windows,

		/// <summary>
		/// Unix path notation.
		/// </summary>
		Unix,
	}
}
