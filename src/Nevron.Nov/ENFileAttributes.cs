namespace Nevron.Nov
{
	/// <summary>
	/// Declares file attributes that can be applied to an instance.
	/// </summary>
	public enum ENFileAttributes
	{
		/// <summary>
		/// Represents a file that is read-only.
		/// </summary>
		ReadOnly			= 0x00000001,
		/// <summary>
		/// Represents a file that is hidden, and thus is not included in an ordinary directory listing.
		/// </summary>
		Hidden				= 0x00000002,
		/// <summary>
		/// Represents a file that is a system file.
		/// </summary>
		System				= 0x00000004,
		/// <summary>
		/// Represents a directory.
		/// </summary>
		Directory			= 0x00000010,
		/// <summary>
		/// Represents an archive file or directory.
		/// </summary>
		Archive				= 0x00000020,
		/// <summary>
		/// This value is reserved for system use.
		/// </summary>
		Device				= 0x00000040,
		/// <summary>
		/// Represents a file that does not have other attributes set.
		/// </summary>
		Normal				= 0x00000080,
		/// <summary>
		/// Represents a file that is being used for temporary storage.
		/// </summary>
		Temporary			= 0x00000100,
		/// <summary>
		/// Represents a file that is a sparse file.
		/// </summary>
		SparseFile			= 0x00000200,
		/// <summary>
		/// Represents a file or directory that has an associated reparse point_, or a file or directory that is a symbolic link.
		/// </summary>
		ReparsePoint		= 0x00000400,
		/// <summary>
		/// Represents a file or directory that is compressed.
		/// </summary>
		Compressed			= 0x00000800,
		/// <summary>
		/// Theis is a placeholder for file is in storage.
		/// </summary>
		Offline				= 0x00001000,
		/// <summary>
		/// This indicates that file content is not be indexed by content indexing service.
		/// </summary>
		NotContentIndexed	= 0x00002000,
		/// <summary>
		/// This represents that file is encrypted.
		/// </summary>
		Encrypted			= 0x00004000,
		/// <summary>
		/// NTFS integrity flags not documented
		/// </summary>
		IntegrityStream		= 0x00008000,
		/// <summary>
		/// Not NTFS integrity flags not documented.
		/// </summary>
		NoScrubData			= 0x00020000,
	}
}
