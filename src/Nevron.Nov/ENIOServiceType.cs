namespace Nevron.Nov
{
	/// <summary>
	/// Specifies an IO service type.
	/// </summary>
	public enum ENIOServiceType
	{
		/// <summary>
		/// Service for file manipulation
		/// </summary>
		File,
		
		/// <summary>
		/// Service for handling of user input
		/// </summary>
		User,

		/// <summary>
		/// Service for reading and loading of resources
		/// </summary>
		Resource,
	}
}
