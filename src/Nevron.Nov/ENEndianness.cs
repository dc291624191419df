namespace Nevron.Nov
{
	/// <summary>
	/// Specifies the byte order of multi-byte values.
	/// </summary>
	public enum ENEndianness
	{
		/// <summary>
		/// The least significant byte comes first.
		/// </summary>
		LittleEndian,

		/// <summary>
		/// The most significant byte comes first.
		/// </summary>
		BigEndian,
	}
}
