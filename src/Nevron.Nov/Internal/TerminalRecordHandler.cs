/*
 * Handler returned for Terminal keys; it overrides nothing, so its records score 0.
 */
namespace Nevron.Nov.Internal
{
	class TerminalRecordHandler : RecordHandler
	{
		#region Constructor
		private TerminalRecordHandler()
		{
		}
		#endregion

		#region Singleton

		internal static TerminalRecordHandler Instance = new TerminalRecordHandler();

		#endregion
	}
}
