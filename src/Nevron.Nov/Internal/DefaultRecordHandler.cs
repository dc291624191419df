/*
 * Handler for Plain, Generic2 and unrecognized kinds; it scores every record as long.MaxValue,
 * whatever the key or limits.
 */
namespace Nevron.Nov.Internal
{
	class DefaultRecordHandler : RecordHandler
	{
		#region Constructor
		private DefaultRecordHandler()
		{
		}
		#endregion

		#region Overrides

		internal override long ComputeScore(byte[] key, CacheLimits limits)
		{
			return long.MaxValue;
		}

		#endregion

		#region Singleton

		internal static DefaultRecordHandler Instance = new DefaultRecordHandler();

		#endregion
	}
}
