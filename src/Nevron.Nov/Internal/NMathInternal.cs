/*
 * Holds internal numeric helpers: unit direction vectors snapped to a 1/16384 grid, byte-order
 * swaps and big-endian assembly of integers, and half-away-from-zero rounding. UnitDirection
 * relies on Rounding.RoundTo16384ths to snap its components. Rounding.ComputeDirectionalLength
 * takes a UnitDirection to project a width and height onto it.
 */
using System;
using System.Text;

namespace Nevron.Nov.Internal
{
	internal struct UnitDirection
	{
		#region Data Members
		internal double X, Y;
		#endregion

		#region Internal Methods
		/// <summary>
		/// Stores x and y first. When exactly one of them is zero, the other is set to 1 even if it
		/// was negative, so (0, −5) becomes (0, 1). Otherwise each part is divided by the length
		/// and rounded to 1/16384. A (0, 0) input stays (0, 0).
		/// </summary>
		internal void SetNormalized(double x, double y)
		{
			X = x;
			Y = y;

			if (x == 0 && y != 0)
			{
				Y = 1;
				return;
			}

			if (x != 0 && y == 0)
			{
				X = 1;
				return;
			}

			double length = System.Math.Sqrt(X * X + Y * Y);
			if (length != 0)
			{
				X = Rounding.RoundTo16384ths(X / length);
				Y = Rounding.RoundTo16384ths(Y / length);
			}
		}
		internal void Normalize()
		{
			if (X == 0 && Y != 0)
			{
				Y = 1;
				return;
			}

			if (X != 0 && Y == 0)
			{
				X = 1;
				return;
			}

			// Unlike SetNormalized, the length itself is rounded to 1/16384 before the components
			// are divided by it.
			double length = Rounding.RoundTo16384ths(System.Math.Sqrt(X * X + Y * Y));
			if (length != 0)
			{
				X = Rounding.RoundTo16384ths(X / length);
				Y = Rounding.RoundTo16384ths(Y / length);
			}
		}
		/// <summary>
		/// Only exact axis values get a named label; any component left slightly off by rounding
		/// yields "Other".
		/// </summary>
		internal string Describe()
		{
			StringBuilder builder = new StringBuilder();
			string temp = string.Empty;
			if (X == 1 && Y == 0)
			{
				temp = "Horizontal";
			}
			else if (Y == 1 && X == 0)
			{
				temp = "Vertical";
			}
			else if (X == -1 && Y == 0)
			{
				temp = "Horiztonal Negative";
			}
			else if (Y == -1 && X == 0)
			{
				temp = "Vertical Negative";
			}
			else
			{
				temp = "Other";
			}

			builder.Append("X [" + X.ToString("0.000000") + "], Y [" + Y.ToString("0.000000") + "], " + temp);
			return builder.ToString();
		}
		#endregion
	}
	
    internal static class ByteOrder
    {
        #region UInt16

        public static UInt16 SwapBytes(UInt16 value)
        {
            // Endian-swaps network-ordered 16-bit int to native (little-endian) format. 
            return (UInt16)(((ushort)(value << 8)) | (ushort)((value) >> 8));
        }

        /// <summary>
        /// Performs the same swap as SwapBytes but reads the result as signed: 0x00FF becomes
        /// 0xFF00, which is −256.
        /// </summary>
        public static Int16 SwapBytesSigned(UInt16 value)
        {
            // Endian-swaps network-ordered 16-bit int to native (little-endian) format. 
            UInt16 l = (UInt16)(value << 8);
            UInt16 h = (UInt16)((value) >> 8);

            return (Int16)(l | h);
        }

        /// <summary>
        /// Reads bytes in pairs with the first byte high: {0x01, 0x02} gives 0x0102 = 258. The
        /// result holds Length / 2 values.
        /// </summary>
        public static Int16[] ToBigEndianInt16s(Byte[] buffer)
        {
            int max = buffer.Length;
            Int16[] result = new Int16[buffer.Length / 2];

            int i = 0;
            for (int b = 0; b < max; )
            {
                result[i++] = (Int16)((buffer[b++] << 8) | buffer[b++]);
            }

            return result;
        }
        #endregion

        #region UInt32

        /// <summary>
        /// Reverses the byte order, e.g. 0x11223344 becomes 0x44332211.
        /// </summary>
        public static UInt32 SwapBytes32(UInt32 value)
        {
            uint n1 = ((uint)value) & 0x000000FF;
            uint n2 = (((uint)value) & 0x0000FF00) >> 8;
            uint n3 = (((uint)value) & 0x00FF0000) >> 16;
            uint n4 = (((uint)value) & 0xFF000000) >> 24;

            return (UInt32)(n4 | (n3 << 8) | (n2 << 16) | (n1 << 24));
        }

        #endregion

        #region UInt64

        /// <summary>
        /// Reverses all eight bytes, in the same way SwapBytes32 reverses four.
        /// </summary>
        public static UInt64 SwapBytes64(UInt64 value)
        {
            ulong n1 = (ulong)value & 0x00000000000000FF;
            ulong n2 = ((ulong)value & 0x000000000000FF00) >> 8;
            ulong n3 = ((ulong)value & 0x0000000000FF0000) >> 16;
            ulong n4 = ((ulong)value & 0x00000000FF000000) >> 24;
            ulong n5 = ((ulong)value & 0x000000FF00000000) >> 32;
            ulong n6 = ((ulong)value & 0x0000FF0000000000) >> 40;
            ulong n7 = ((ulong)value & 0x00FF000000000000) >> 48;
            ulong n8 = ((ulong)value & 0xFF00000000000000) >> 56;

            return (UInt64)((n1 << 56)
                | (n2 << 48)
                | (n3 << 40)
                | (n4 << 32)
                | (n5 << 24)
                | (n6 << 16)
                | (n7 << 8)
                | (n8));
        }
        #endregion

        #region Convert

        /// <summary>
        /// b1 is the high byte: (0x12, 0x34) gives 0x1234.
        /// </summary>
        public static UInt16 MakeUInt16(Byte b1, Byte b2)
        {
            // Converts two bytes into a 16-bit unsigned integer. 
            return (UInt16)((b1 << 8) + b2);
        }

        /// <summary>
        /// b1 ends up as the most significant byte and b4 as the least.
        /// </summary>
        public static UInt32 MakeUInt32(Byte b1, Byte b2, Byte b3, Byte b4)
        {
            // Converts four bytes into a 32-bit unsigned integer. 
            UInt16 i1 = MakeUInt16(b1, b2);
            UInt16 i2 = MakeUInt16(b3, b4);

            return (((UInt32)i1 << 16) | (UInt32)i2);
        }
        #endregion
    }

	internal static class Rounding
	{
		#region Public Methods

		/// <summary>
		/// Rounds half away from zero by adding or subtracting .5 and then truncating toward zero:
		/// 2.5 gives 3 and −2.5 gives −3.
		/// </summary>
		public static int RoundToInt(float value)
		{
			if (value >= 0)
				return (int)(value + .5f);
			else
				return (int)(value - .5f);
		}

		/// <summary>
		/// Converts to integer using correct rounding
		/// </summary>
		public static double RoundToWhole(double value)
		{
			if(value >= 0)
				return (int)(value + .5);
			else
				return (int)(value - .5);
		}

		/// <summary>
        /// Rounds a double floating point value to a multiple of 1/64.
		/// </summary>
		public static double RoundTo64ths(double value)
		{
			// Positive values add .500001 instead of .5, so a scaled value a hair under a half,
			// such as k + 0.4999995, still rounds up to k + 1. Negative values use a plain .5 away
			// from zero.
			if(value >= 0) 
                return (int)(value * 64d + .500001) / 64d;
            else 
                return (int)(value * 64d - .5) / 64d;

        }

        /// <summary>
        /// Rounds a double floating point value to a multiple of 1/16384.
        /// </summary>
        public static double RoundTo16384ths(double value)
        {
            // Example: 0.70710678 × 16384 ≈ 11585.24; adding 0.5 and truncating gives 11585, so
            // the result is 11585/16384.
            if (value >= 0)
                return (int)(value * 16384d + .5) / 16384d;
            else
                return (int)(value * 16384d - .5) / 16384d;
        }

		/// <summary>
		/// Returns sqrt(nx²·w² + ny²·h²), so a direction of (1, 0) yields |width| and a direction
		/// of (0, 1) yields |height|.
		/// </summary>
		public static double ComputeDirectionalLength(double width, double height, UnitDirection normalVector)
		{
			double w2 = width * width;
			double h2 = height * height;
			double nx2 = normalVector.X * normalVector.X;
			double ny2 = normalVector.Y * normalVector.Y;

			return System.Math.Sqrt(nx2 * w2 + ny2 * h2);
		}

		#endregion

	}
}
