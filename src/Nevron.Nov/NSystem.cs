using System;
using System.Reflection;
using System.Resources;

using Nevron.Nov.Globalization;
using Nevron.Nov.Graphics;

namespace Nevron.Nov
{
	/// <summary>
	/// This class contains helper system related functionality.
	/// </summary>
	public static class NSystem
	{
		#region Static Methods

		/// <summary>
		/// Performs a safe equal ("obj1.Equals(obj2)")
		/// </summary>
		/// <param name="obj1"></param>
		/// <param name="obj2"></param>
		/// <returns></returns>
		public static bool SafeEquals(object obj1, object obj2)
		{
			// Two nulls count as equal, and a null never equals a non-null, so Equals is only
			// called on a non-null receiver with a non-null argument.
			if (obj1 != null)
				return obj2 != null && obj1.Equals(obj2);

			return obj2 == null;
		}

		/// <summary>
		/// Safely get the hash code of an object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static int SafeGetHashCode(object obj)
		{
			// Null hashes to zero, which keeps this consistent with SafeEquals treating two nulls
			// as equal.
			return obj != null ? obj.GetHashCode() : 0;
		}

		/// <summary>
		/// Safely performs a deep clone.
		/// </summary>
		/// <returns>A new instance that is a deep clone of this one, or null if both instances were null.</returns>
		public static object SafeDeepClone(INDeeplyCloneable dc)
		{
			return dc != null ? dc.DeepClone() : null;
		}

		/// <summary>
		/// Determines whether the specified objects are either both null or both not null.
		/// </summary>
		/// <param name="obj1"></param>
		/// <param name="obj2"></param>
		/// <returns></returns>
		public static bool NullEquals(object obj1, object obj2)
		{
			// Only nullness is compared here; two different non-null objects still return true.
			if (obj1 == null)
				return obj2 == null;

			if (obj2 == null)
				return false;

			return true;
		}

		/// <summary>
		/// A very useful static helper method that changes an integer mask by a specified flag.
		/// </summary>
		/// <param name="mask">The integer to change</param>
		/// <param name="flag">The flag by which to change the integer</param>
		/// <param name="raise">If 'raise' is 'false' the flag will be removed via a '&amp;' and '~',
		/// if 'raise' is true the flag will be added via '|'.</param>
		/// <returns>The changed integer.</returns>
		public static int ChangeMask(int mask, int flag, bool raise)
		{
			// Raising sets every bit of flag and lowering clears them, so a multi-bit flag changes
			// as a whole; for example mask 0b1010 lowered by flag 0b0010 gives 0b1000.
			return raise ? mask | flag : mask & ~flag;
		}

		/// <summary>
		/// Gets an assembly name
		/// </summary>
		/// <param name="assembly">An assembly whose name to retrieve.</param>
		/// <returns></returns>
		public static AssemblyName GetAssemblyName(Assembly assembly)
		{
			// Parsing the full name yields the name, version, culture and public key token parts;
			// a null assembly throws here.
			return new AssemblyName(assembly.FullName);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Only the column of the nine-way alignment is kept; any value outside the nine throws, so
		/// a new enum member must be added to every case list.
		/// </summary>
		internal static ENHorizontalAlignment ToHorizontalAlignment(ENContentAlignment contentAlignment)
		{
			switch (contentAlignment)
			{
				case ENContentAlignment.TopLeft:
				case ENContentAlignment.MiddleLeft:
				case ENContentAlignment.BottomLeft:
					return ENHorizontalAlignment.Left;

				case ENContentAlignment.TopCenter:
				case ENContentAlignment.MiddleCenter:
				case ENContentAlignment.BottomCenter:
					return ENHorizontalAlignment.Center;

				case ENContentAlignment.TopRight:
				case ENContentAlignment.MiddleRight:
				case ENContentAlignment.BottomRight:
					return ENHorizontalAlignment.Right;

				default:
					throw new Exception("New ENContentAlignment?");
			}
		}

		/// <summary>
		/// Only the row is kept; Middle maps to Center, and unknown values throw just as in the
		/// horizontal mapping.
		/// </summary>
		internal static ENVerticalAlignment ToVerticalAlignment(ENContentAlignment contentAlignment)
		{
			switch (contentAlignment)
			{
				case ENContentAlignment.TopLeft:
				case ENContentAlignment.TopCenter:
				case ENContentAlignment.TopRight:
					return ENVerticalAlignment.Top;

				case ENContentAlignment.MiddleLeft:
				case ENContentAlignment.MiddleCenter:
				case ENContentAlignment.MiddleRight:
					return ENVerticalAlignment.Center;

				case ENContentAlignment.BottomLeft:
				case ENContentAlignment.BottomCenter:
				case ENContentAlignment.BottomRight:
					return ENVerticalAlignment.Bottom;

				default:
					throw new Exception("New ENContentAlignment?");
			}
		}

		/// <summary>
		/// This is the inverse of the two mappings above: horizontal picks the column and vertical
		/// the row, so Top with Center gives TopCenter.
		/// </summary>
		internal static ENContentAlignment ToContentAlignment(ENHorizontalAlignment horizontal, ENVerticalAlignment vertical)
		{
			switch (horizontal)
			{
				case ENHorizontalAlignment.Center:
					{
						switch (vertical)
						{
							case ENVerticalAlignment.Center:
								return ENContentAlignment.MiddleCenter;

							case ENVerticalAlignment.Top:
								return ENContentAlignment.TopCenter;

							case ENVerticalAlignment.Bottom:
								return ENContentAlignment.BottomCenter;

							default:
								throw new Exception("New ENVerticalAlignment?");
						}
					}

				case ENHorizontalAlignment.Left:
					{
						switch (vertical)
						{
							case ENVerticalAlignment.Center:
								return ENContentAlignment.MiddleLeft;

							case ENVerticalAlignment.Top:
								return ENContentAlignment.TopLeft;

							case ENVerticalAlignment.Bottom:
								return ENContentAlignment.BottomLeft;

							default:
								throw new Exception("New ENVerticalAlignment?");
						}
					}

				case ENHorizontalAlignment.Right:
					{
						switch (vertical)
						{
							case ENVerticalAlignment.Center:
								return ENContentAlignment.MiddleRight;

							case ENVerticalAlignment.Top:
								return ENContentAlignment.TopRight;

							case ENVerticalAlignment.Bottom:
								return ENContentAlignment.BottomRight;

							default:
								throw new Exception("New ENVerticalAlignment?");
						}
					}

				default:
					throw new Exception("New ENHorizontalAlignment?");
			}
		}
		
		/// <summary>
		/// This gives the same result as calling ToHorizontalAlignment and ToVerticalAlignment, but
		/// uses a single switch.
		/// </summary>
		internal static void SplitContentAlignment(ENContentAlignment contentAlignment, out ENHorizontalAlignment horizontal, out ENVerticalAlignment vertical)
		{
			switch (contentAlignment)
			{
				case ENContentAlignment.TopLeft:
					horizontal = ENHorizontalAlignment.Left;
					vertical = ENVerticalAlignment.Top;
					return;

				case ENContentAlignment.TopCenter:
					horizontal = ENHorizontalAlignment.Center;
					vertical = ENVerticalAlignment.Top;
					return;

				case ENContentAlignment.TopRight:
					horizontal = ENHorizontalAlignment.Right;
					vertical = ENVerticalAlignment.Top;
					return;

				case ENContentAlignment.MiddleLeft:
					horizontal = ENHorizontalAlignment.Left;
					vertical = ENVerticalAlignment.Center;
					return;

				case ENContentAlignment.MiddleCenter:
					horizontal = ENHorizontalAlignment.Center;
					vertical = ENVerticalAlignment.Center;
					return;

				case ENContentAlignment.MiddleRight:
					horizontal = ENHorizontalAlignment.Right;
					vertical = ENVerticalAlignment.Center;
					return;

				case ENContentAlignment.BottomLeft:
					horizontal = ENHorizontalAlignment.Left;
					vertical = ENVerticalAlignment.Bottom;
					return;

				case ENContentAlignment.BottomCenter:
					horizontal = ENHorizontalAlignment.Center;
					vertical = ENVerticalAlignment.Bottom;
					return;

				case ENContentAlignment.BottomRight:
					horizontal = ENHorizontalAlignment.Right;
					vertical = ENVerticalAlignment.Bottom;
					return;

				default:
					throw new Exception("New ENContentAlignment?");

			}
		}

		/// <summary>
		/// Gets the specified number of bits from the specified index of the given value.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="index"></param>
		/// <param name="bitCount"></param>
		/// <returns></returns>
		internal static uint ExtractBits(uint value, int index, int bitCount)
		{
			// Shifting first puts the wanted field at bit zero; for example value 0xABCD, index 4
			// and 8 bits give 0xBC.
			value >>= index;

			return value & NSystem.LowBitMask(bitCount);
		}

		/// <summary>
		/// Sets the specified number of bits from the specified index of the given value with the given new value.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="index"></param>
		/// <param name="bitCount"></param>
		/// <param name="newValue"></param>
		/// <returns></returns>
		internal static uint InsertBits(uint value, int index, int bitCount, uint newValue)
		{
			// Bits of newValue beyond bitCount are dropped by the mask, so they cannot spill into
			// neighbouring fields.
			uint mask = NSystem.LowBitMask(bitCount);

			//mask the new value
			newValue &= mask;

			//shift the new value
			newValue <<= index;

			// The shifted mask is inverted to clear only the target field; for example index 4 and
			// 8 bits clear 0x0FF0 and keep the rest of value.
			mask <<= index;
			mask ^= uint.MaxValue;
			value &= mask;
			value |= newValue;

			return value;
		}

		/// <summary>
		/// Makes a mask of ones with the specified number of bits.
		/// </summary>
		/// <param name="bitCount"></param>
		/// <returns></returns>
		internal static uint LowBitMask(int bitCount)
		{
			// A bitCount of zero or less still yields a one-bit mask of 1, because the loop starts
			// from one set bit; 32 gives uint.MaxValue.
			uint mask = 1;
			// Each pass appends one set bit; for example 3 gives 0b111.
			for (; bitCount > 1; bitCount--)
			{
				mask = mask << 1 | 1;
			}

			return mask;
		}

		/// <summary>
		/// Clamps the value so that it is in a consecutive interval.
		/// </summary>
		/// <param name="minIncl">Min inclusive</param>
		/// <param name="maxIncl">Max inclusive</param>
		/// <param name="value">The value to clamp</param>
		/// <returns></returns>
		internal static float ClampFloat(float minIncl, float maxIncl, float value)
		{
			// The bounds are not checked, so if minIncl is greater than maxIncl, values below
			// minIncl return minIncl.
			if (value < minIncl)
				return minIncl;

			// A NaN value fails both comparisons and is returned unchanged.
			if (value > maxIncl)
				return maxIncl;

			return value;
		}

		#endregion

		#region Fields

		/// <summary>
		/// These are shared boxed booleans, so returning them avoids a new allocation each time a
		/// bool is boxed.
		/// </summary>
		public static readonly object TrueBox = true;
		public static readonly object FalseBox = false;

		#endregion
	}
}
