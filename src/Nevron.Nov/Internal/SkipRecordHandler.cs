/*
 * Handler returned for Skip keys; with no overrides its records score 0.
 */
namespace Nevron.Nov.Internal
{
	class SkipRecordHandler : RecordHandler
	{
		#region Constructor
		public SkipRecordHandler()
		{
		}
		#endregion

		#region Singleton

		internal static SkipRecordHandler Instance = new SkipRecordHandler();

		#endregion
	}
}
