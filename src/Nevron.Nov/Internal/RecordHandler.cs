/*
 * Base for handlers that read and score records stored as byte-array keys, whose fields sit at the
 * fixed byte offsets declared below. ForRecord dispatches on the kind byte to one shared subclass
 * instance, and ComputeScore is the per-kind override point.
 */
namespace Nevron.Nov.Internal
{
   class RecordHandler
    {
		#region Constructors

		internal RecordHandler()
        {
        }

        #endregion

        #region Static Methods

		internal static RankKind GetKind(byte[] key)
        {
            // Reads byte 0 with no bounds check, so an empty key throws IndexOutOfRangeException.
            return (RankKind)key[Inx_Kind];
        }
		internal static PaletteIndex GetScoreLevel(byte[] key)
        {
            return (PaletteIndex)key[Inx_ScoreLevel];
        }
		internal static void SetScoreLevel(byte[] key, PaletteIndex scoreLevel)
        {
            // Writes into the caller's array in place.
            key[Inx_ScoreLevel] = (byte)scoreLevel;
        }

		static internal RecordHandler ForRecord(byte[] key)
		{
			RecordHandler handler = null;
			// Plain, Generic2 and any kind without a case all fall back to the default handler.
			switch (RecordHandler.GetKind(key))
			{
				case RankKind.Plain:
				case RankKind.Generic2:
					handler = DefaultRecordHandler.Instance;
					break;
				case RankKind.Symbol:
					handler = SymbolRecordHandler.Instance;
					break;
				case RankKind.Reserved:
					handler = ReservedRecordHandler.Instance;
					break;
				case RankKind.Skip:
					handler = SkipRecordHandler.Instance;
					break;
				case RankKind.Terminal:
					handler = TerminalRecordHandler.Instance;
					break;
				default:
					handler = DefaultRecordHandler.Instance;
					break;
			}
			return handler;
		}

        #endregion

        #region Overrides

		internal virtual long ComputeScore(byte[] key, CacheLimits limits)
        {
            // Inherited unchanged by the Reserved, Skip and Terminal handlers, so their records
            // score 0.
            return 0;
        }

        #endregion

		#region Fields

		/// <summary>
		/// Each field is one byte, so reading every offset needs a key of at least Inx_Stage + 1 =
		/// 10 bytes.
		/// </summary>
		internal const int Inx_Kind = 0;
		internal const int Inx_Side = 1;
		internal const int Inx_ScoreLevel = 2;
		internal const int Inx_Cycle = 3;
		internal const int Inx_Zone = 4;
		internal const int Inx_Horizon = 5;
		internal const int Inx_Sign = 6;
		internal const int Inx_Level = 7;
		internal const int Inx_Phase = 8;
		internal const int Inx_Stage = 9;

		#endregion
    }
}
