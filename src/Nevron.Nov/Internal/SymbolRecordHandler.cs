/*
 * Scores symbol records by reading single-byte fields from a key at the offsets defined in
 * RecordHandler and combining them into one signed long. Each Get accessor casts one key byte to
 * its enum, a private table maps that enum to a small signed score, and ComputeScore multiplies
 * each table's score by its own weight from CacheLimits and adds the products. HasPositiveSide
 * decides whether the side byte goes through the horizontal or the vertical table.
 * RecordHandler.ForRecord hands out the shared Instance for keys whose kind byte is Symbol.
 */
namespace Nevron.Nov.Internal
{
	class SymbolRecordHandler : RecordHandler
	{
		#region Constructor

		private SymbolRecordHandler()
		{
		}

		#endregion

		#region Non-Public Members

		/// <summary>
		/// Each accessor below casts one byte at a fixed offset with no range check, so a short key
		/// throws and a byte outside the enum passes through as an unnamed value.
		/// </summary>
		internal static RegionIndex GetSide(byte[] key)
		{
			return (RegionIndex)key[Inx_Side];
		}
		internal static CycleKind GetCycle(byte[] key)
		{
			return (CycleKind)key[Inx_Cycle];
		}
		internal static DigitKind GetZone(byte[] key)
		{
			return (DigitKind)key[Inx_Zone];
		}
		internal static HorizonKind GetHorizon(byte[] key)
		{
			return (HorizonKind)key[Inx_Horizon];
		}
		internal static MonthKind GetSign(byte[] key)
		{
			return (MonthKind)key[Inx_Sign];
		}
		internal static LevelKind GetLevel(byte[] key)
		{
			return (LevelKind)key[Inx_Level];
		}
		internal static ShapeKind GetPhase(byte[] key)
		{
			return (ShapeKind)key[Inx_Phase];
		}
		internal static FieldKind GetStage(byte[] key)
		{
			return (FieldKind)key[Inx_Stage];
		}

        #endregion

        #region Comparer

        // calculates the score of the record
        internal override long ComputeScore(byte[] key, CacheLimits limits)
        {
            long val = 0;

            // Keys whose side byte is 0 or Undefined get no side term at all, not even the
            // ±MaxOutlines offset.
            if (GetSide(key) != 0 && GetSide(key) != RegionIndex.Undefined)
            {
                long comp;
                // A horizontal side shifts the score up by MaxOutlines and any other side shifts
                // it down by the same amount, with the table value times MaxContours added either
                // way; for RightFar that is MaxOutlines + 3 * MaxContours.
                if (HasPositiveSide(key))
                {
                    comp = limits.MaxOutlines + GetHorizontalSideScore(key) * limits.MaxContours;
                }
                else
                {
                    // Every side that HasPositiveSide rejects lands here, including NoSide when it
                    // is not 0; sides missing from the vertical table score 0 and leave just
                    // -MaxOutlines.
                    comp = -limits.MaxOutlines + GetVerticalSideScore(key) * limits.MaxContours;
                }
                val += comp;
            }

            // Trace with side RightFar, score level High, cycle Full, every other field
            // zero-scoring, and MaxOutlines 1000, MaxContours 100, MaxStems 10, MaxPoints 1: the
            // side gives 1000 + 3 * 100 = 1300, then 3 * 10 = 30 and 10 * 1 = 10, for 1340.
            val += GetScoreLevelScore(key) * limits.MaxStems;
            val += GetCycleScore(key) * limits.MaxPoints;
            val += GetZoneScore(key) * limits.MaxCacheA;
            val += GetHorizonScore(key) * limits.MaxCacheB;
            val += GetSignScore(key) * limits.MaxCacheC;
            val += GetLevelScore(key) * limits.MaxCacheD;
            val += GetPhaseScore(key) * limits.MaxCacheE;
            val += GetStageScore(key) * limits.MaxCacheF;

            return val;
        }

        // checks if the record is at a full cycle
        internal static bool IsFullCycle(byte[] key)
        {
            // Full is the value GetCycleScore rates highest, at 10.
            CycleKind cycle = GetCycle(key);
            return cycle == CycleKind.Full;
        }

        // checks if the side of the record lies on the horizontal scale
        internal static bool HasPositiveSide(byte[] key)
        {
            // Returns true only for the nine listed left, right and Center2 values; every other
            // side, listed or not, returns false and goes to the vertical table in ComputeScore.
            switch (GetSide(key))
            {
                case RegionIndex.NoSide:
                case RegionIndex.Undefined:
                    return false;

                case RegionIndex.Center2:
                case RegionIndex.LeftFar:
                case RegionIndex.LeftNear:
                case RegionIndex.LeftFarthest:
                case RegionIndex.RightNear:
                case RegionIndex.RightMid:
                case RegionIndex.RightMidAlt:
                case RegionIndex.RightFar:
                case RegionIndex.RightFarthest:
                    return true;

                case RegionIndex.Neutral:
                case RegionIndex.LowerNear:
                case RegionIndex.LowerFar:
                case RegionIndex.UpperNear:
                case RegionIndex.UpperFar:
                    return false;
            }
            return false;
        }

        // the score of the score level
        private static long GetScoreLevelScore(byte[] key)
        {
            // Read through the base accessor at Inx_ScoreLevel. The table runs from 5 down to -7
            // with no 4 or -4, and Unset, Void, Level and unlisted values give 0.
            switch (GetScoreLevel(key))
            {
                case PaletteIndex.Unset:
                case PaletteIndex.Void:
                    return 0;

                case PaletteIndex.Max2:
                    return 5;

                case PaletteIndex.High:
                    return 3;

                case PaletteIndex.UpperMid:
                    return 2;

                case PaletteIndex.Up:
                    return 1;

                case PaletteIndex.Level:
                    return 0;

                case PaletteIndex.Down:
                    return -1;

                case PaletteIndex.LowerMid:
                    return -2;

                case PaletteIndex.Low:
                    return -3;

                case PaletteIndex.Min2:
                    return -5;

                case PaletteIndex.Floor2:
                    return -7;
            }
            return 0;
        }
        // the score of the cycle
        private static int GetCycleScore(byte[] key)
        {
            // Spans -5 to 10, with Deep at -5, Before at -4 and Full at 10; unlisted values give
            // 0. Unlike the other tables this returns int.
            switch (GetCycle(key))
            {
                case CycleKind.NoCycle:
                case CycleKind.Start:
                    return 0;

                case CycleKind.Early:
                    return -1;

                case CycleKind.Mid:
                    return 0;

                case CycleKind.Late:
                    return 1;

                case CycleKind.Deep:
                    return -5;

                case CycleKind.Before:
                    return -4;

                case CycleKind.After:
                    return 4;

                case CycleKind.Past:
                    return 5;

                case CycleKind.Full:
                    return 10;
            }
            return 0;
        }
        // the score of a vertical side
        private static long GetVerticalSideScore(byte[] key)
        {
            // Lower sides are negative, upper sides positive and Neutral 0; UpperNear gives 2 and
            // UpperFar 1, while LowerFar gives -2 and LowerNear -1.
            switch (GetSide(key))
            {
                case RegionIndex.LowerFar:
                    return -2;

                case RegionIndex.LowerNear:
                    return -1;

                case RegionIndex.Neutral:
                    return 0;

                case RegionIndex.UpperFar:
                    return 1;

                case RegionIndex.UpperNear:
                    return 2;
            }
            return 0;
        }
        // the score of a horizontal side
        private static long GetHorizontalSideScore(byte[] key)
        {
            // Left sides are negative, right sides positive and Center2 0; RightMid and
            // RightMidAlt share 2, and the right end reaches 4 while the left end stops at -3.
            switch (GetSide(key))
            {
                case RegionIndex.LeftFarthest:
                    return -3;

                case RegionIndex.LeftFar:
                    return -2;

                case RegionIndex.LeftNear:
                    return -1;

                case RegionIndex.Center2:
                    return 0;

                case RegionIndex.RightNear:
                    return 1;

                case RegionIndex.RightMid:
                    return 2;

                case RegionIndex.RightMidAlt:
                    return 2;

                case RegionIndex.RightFar:
                    return 3;

                case RegionIndex.RightFarthest:
                    return 4;
            }
            return 0;
        }
        // the score of the zone
        private static long GetZoneScore(byte[] key)
        {
            // Ranges from -5 to 4; Lowest, Lower and Minimum share -5, no value gives 2 or -2, and
            // unlisted zones give 0.
            switch (GetZone(key))
            {
                case DigitKind.Lowest:
                case DigitKind.Lower:
                case DigitKind.Minimum:
                    return -5;

                case DigitKind.LowMid:
                    return -4;

                case DigitKind.Low:
                    return -3;

                case DigitKind.SlightLow:
                    return -1;

                case DigitKind.Neutral:
                    return 0;

                case DigitKind.SlightHigh:
                    return 1;

                case DigitKind.High:
                    return 3;

                case DigitKind.Highest:
                    return 4;
            }
            return 0;
        }
        // the score of the horizon
        private static long GetHorizonScore(byte[] key)
        {
			// Stays within -2 to 1: each Rise value gives 1, each Fall value -1, each Drop value
			// -2, and Flat, Steady, Still or unlisted values 0.
			switch (GetHorizon(key))
			{
				case HorizonKind.Flat:
				case HorizonKind.Steady:
					return 0;

				case HorizonKind.Still:
					return 0;

				case HorizonKind.RiseA:
					return 1;

				case HorizonKind.RiseB:
					return 1;

				case HorizonKind.RiseC:
					return 1;

				case HorizonKind.RiseD:
					return 1;

				case HorizonKind.FallA:
					return -1;

				case HorizonKind.FallB:
					return -1;

				case HorizonKind.DropA:
					return -2;

				case HorizonKind.DropB:
					return -2;
			}
			return 0;
		}
        // the score of the sign
        private static long GetSignScore(byte[] key)
        {
            // Symmetric table: StepN gives N and BackN gives -N for N from 1 to 5, and Zero2, Null
            // or unlisted values give 0.
            switch (GetSign(key))
            {
                case MonthKind.Zero2:
                case MonthKind.Null:
                    return 0;

                case MonthKind.Step1:
                    return 1;

                case MonthKind.Step2:
                    return 2;

                case MonthKind.Step3:
                    return 3;

                case MonthKind.Step4:
                    return 4;

                case MonthKind.Step5:
                    return 5;

                case MonthKind.Back1:
                    return -1;

                case MonthKind.Back2:
                    return -2;

                case MonthKind.Back3:
                    return -3;

                case MonthKind.Back4:
                    return -4;

                case MonthKind.Back5:
                    return -5;
            }
            return 0;
        }
        // the score of the level
        private static long GetLevelScore(byte[] key)
        {
            // Magnitudes are 20 to 26, positive for PlusNN and negative for MinusNN, so at equal
            // weight any nonzero level outweighs the largest value of every other table; Empty,
            // Blank and unlisted values give 0.
            switch (GetLevel(key))
            {
                case LevelKind.Empty:
                case LevelKind.Blank:
                    return 0;

                case LevelKind.Plus20:
                    return 20;

                case LevelKind.Plus21:
                    return 21;

                case LevelKind.Plus22:
                    return 22;

                case LevelKind.Plus23:
                    return 23;

                case LevelKind.Plus24:
                    return 24;

                case LevelKind.Plus25:
                    return 25;

                case LevelKind.Plus26:
                    return 26;

                case LevelKind.Minus20:
                    return -20;

                case LevelKind.Minus21:
                    return -21;

                case LevelKind.Minus22:
                    return -22;

                case LevelKind.Minus23:
                    return -23;

                case LevelKind.Minus24:
                    return -24;

                case LevelKind.Minus25:
                    return -25;

                case LevelKind.Minus26:
                    return -26;
            }
            return 0;
        }
        // the score of the phase
        private static long GetPhaseScore(byte[] key)
        {
            // Runs from 4 down to -8; Plus1 and Plus1B both give 1, the negative values skip -1
            // and -5, and Unset, Clear2, ZeroB and unlisted values give 0.
            switch (GetPhase(key))
            {
                case ShapeKind.Unset:
                case ShapeKind.Clear2:
                    return 0;

                case ShapeKind.Plus1:
                    return 1;

                case ShapeKind.ZeroB:
                    return 0;

                case ShapeKind.Plus1B:
                    return 1;

                case ShapeKind.Plus4:
                    return 4;

                case ShapeKind.Plus3:
                    return 3;

                case ShapeKind.Plus2:
                    return 2;

                case ShapeKind.Minus4:
                    return -4;

                case ShapeKind.Minus3:
                    return -3;

                case ShapeKind.Minus2:
                    return -2;

                case ShapeKind.Minus8:
                    return -8;

                case ShapeKind.Minus7:
                    return -7;

                case ShapeKind.Minus6:
                    return -6;
            }
            return 0;
        }
        // the score of the stage
        private static long GetStageScore(byte[] key)
        {
            // Only ±4, ±5 or ±6, nothing in between; Unused, Idle and unlisted values give 0.
            switch (GetStage(key))
            {
                case FieldKind.Unused:
                case FieldKind.Idle:
                    return 0;

                case FieldKind.Four:
                    return 4;

                case FieldKind.Five:
                    return 5;

                case FieldKind.Six:
                    return 6;

                case FieldKind.NegFour:
                    return -4;

                case FieldKind.NegFive:
                    return -5;

                case FieldKind.NegSix:
                    return -6;
            }

            return 0;
        }

        #endregion

		#region Singleton

		/// <summary>
		/// Shared by every Symbol key through ForRecord; the handler holds no instance fields.
		/// </summary>
		internal static SymbolRecordHandler Instance = new SymbolRecordHandler();

		#endregion
    }
}
