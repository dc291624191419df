/*
 * Handler returned for Reserved keys; it overrides nothing, so its records score 0.
 */
namespace Nevron.Nov.Internal
{
	class ReservedRecordHandler : RecordHandler
	{
		#region Constructor
		private ReservedRecordHandler()
		{
		}
		#endregion

		#region Singleton

		internal static ReservedRecordHandler Instance = new ReservedRecordHandler();

		#endregion
	}
}
