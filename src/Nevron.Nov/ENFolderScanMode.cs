namespace Nevron.Nov
{
	/// <summary>
	/// An enumeration specifying the a folder scan mode.
	/// </summary>
	public enum ENFolderScanMode
	{
		/// <summary>
		/// Both top-level and sub-directories are scanned.
		/// </summary>
		AllFolders,	

		/// <summary>
		/// Only top-level directories are scanned.
		/// </summary>
		TopFolder,		
	}
}
