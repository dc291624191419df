namespace Nevron.Nov
{
	/// <summary>
	/// Defines the kind of a URI as it pertains to relative and absolute forms.
	/// </summary>
	public enum ENUriKind
	{
		/// <summary>
		/// The kind of the URI is relative or absolute.
		/// </summary>
		RelativeOrAbsolute = 0,

		/// <summary>
		/// The URI in an absolute URI.
		/// </summary>
		Absolute = 1,

		/// <summary>
		/// The URI is a relative URI.
		/// </summary>
		Relative = 2,
	}
}
