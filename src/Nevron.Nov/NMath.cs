/*
 * Stateless numeric helpers used across the library: clamping, tolerance comparisons, min and max
 * over two to four values, rounding to multiples or digit counts, sums and angle normalization.
 * The Int, IntUp and Trunc families build on Floor, Ceiling and Int. CeilingEpsilon and
 * FloorEpsilon rely on the 1E-07 tolerance of EqualsEpsilon's two-argument overload.
 */
using System;

namespace Nevron.Nov
{
	public static class NMath
	{
		public const double PI = Math.PI;

		public const double PI2 = Math.PI * 2.0;

		/// <summary>
		/// Equals 3π/2, computed as 2π minus π/2.
		/// </summary>
		public const double PIAndHalf = Math.PI * 2.0 - Math.PI / 2.0;

		public const double PIHalf = Math.PI / 2.0;

		public const double PIQuarter = Math.PI / 4.0;

		public const double PI3Div4 = Math.PI * 3.0 / 4.0;

		/// <summary>
		/// Same 1E-10 tolerance that InClosedRange writes as a literal.
		/// </summary>
		internal const double Epsilon = 1E-10;

		private const double ComparisonEpsilon = 1E-07;

		public const double TwoThirds = 2.0 / 3.0;

		/// <summary>
		/// The arguments are in the order min, max, value, and the bounds are not validated. When
		/// min exceeds max, a value below min yields min, e.g. Clamp(5, 3, 4) returns 5.
		/// </summary>
		public static int Clamp(int min, int max, int value)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static float Clamp(float min, float max, float value)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static double Clamp(double min, double max, double value)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		/// <summary>
		/// Inclusive range test widened by 1E-10 at both ends, so a value of max + 5E-11 still
		/// counts as inside.
		/// </summary>
		public static bool InClosedRange(double value, double min, double max)
		{
			if (value + 1E-10 >= min)
			{
				return value - 1E-10 <= max;
			}
			return false;
		}

		/// <summary>
		/// x &amp; (x - 1) clears the lowest set bit, which leaves zero only for a single-bit
		/// value. Zero is excluded explicitly because 0 &amp; (0 - 1) is also zero.
		/// </summary>
		public static bool IsPowerOfTwo(ulong x)
		{
			if (x != 0L)
			{
				return (x & (x - 1)) == 0;
			}
			return false;
		}

		/// <summary>
		/// Uses trial division. Values below 2 are rejected, as are even values other than 2; odd
		/// divisors are then tested up to the truncated square root. For example, 49 tests 3, 5 and
		/// 7 and fails at 7.
		/// </summary>
		public static bool IsPrimeNumber(int num)
		{
			if (num < 2)
			{
				return false;
			}
			if ((num & 1) == 0)
			{
				return num == 2;
			}
			int num2 = (int)Math.Sqrt((double)num);
			for (int i = 3; i <= num2; i += 2)
			{
				if (num % i == 0)
				{
					return false;
				}
			}
			return true;
		}

		public static int Min(int a, int b)
		{
			if (a >= b)
			{
				return b;
			}
			return a;
		}

		public static int Min(int a, int b, int c)
		{
			if (a > b)
			{
				return Min(b, c);
			}
			return Min(a, c);
		}

		public static int Min(int a, int b, int c, int d)
		{
			if (a > b)
			{
				if (c <= d)
				{
					return Min(b, c);
				}
				return Min(b, d);
			}
			if (c <= d)
			{
				return Min(a, c);
			}
			return Min(a, d);
		}

		public static uint Min(uint a, uint b)
		{
			if (a >= b)
			{
				return b;
			}
			return a;
		}

		public static uint Min(uint a, uint b, uint c)
		{
			if (a > b)
			{
				return Min(b, c);
			}
			return Min(a, c);
		}

		public static uint Min(uint a, uint b, uint c, uint d)
		{
			if (a > b)
			{
				if (c <= d)
				{
					return Min(b, c);
				}
				return Min(b, d);
			}
			if (c <= d)
			{
				return Min(a, c);
			}
			return Min(a, d);
		}

		public static long Min(long a, long b)
		{
			if (a >= b)
			{
				return b;
			}
			return a;
		}

		public static long Min(long a, long b, long c)
		{
			if (a > b)
			{
				return Min(b, c);
			}
			return Min(a, c);
		}

		public static long Min(long a, long b, long c, long d)
		{
			if (a > b)
			{
				if (c <= d)
				{
					return Min(b, c);
				}
				return Min(b, d);
			}
			if (c <= d)
			{
				return Min(a, c);
			}
			return Min(a, d);
		}

		/// <summary>
		/// Returns b whenever a is not strictly less than b. So ties give b, a NaN in a is dropped
		/// in favor of b, and a NaN in b comes back.
		/// </summary>
		public static double Min(double a, double b)
		{
			if (!(a < b))
			{
				return b;
			}
			return a;
		}

		public static double Min(double a, double b, double c)
		{
			if (a > b)
			{
				return Min(b, c);
			}
			return Min(a, c);
		}

		/// <summary>
		/// Takes the smaller value of each pair first, then compares the two winners. The negated
		/// comparisons send NaN down the same branches as ties.
		/// </summary>
		public static double Min(double a, double b, double c, double d)
		{
			if (a > b)
			{
				if (!(c > d))
				{
					return Min(b, c);
				}
				return Min(b, d);
			}
			if (!(c > d))
			{
				return Min(a, c);
			}
			return Min(a, d);
		}

		public static int Max(int a, int b)
		{
			if (a <= b)
			{
				return b;
			}
			return a;
		}

		public static int Max(int a, int b, int c)
		{
			if (a > b)
			{
				if (a <= c)
				{
					return c;
				}
				return a;
			}
			if (b <= c)
			{
				return c;
			}
			return b;
		}

		public static int Max(int a, int b, int c, int d)
		{
			if (a > b)
			{
				if (c <= d)
				{
					return Max(a, d);
				}
				return Max(a, c);
			}
			if (c <= d)
			{
				return Max(b, d);
			}
			return Max(b, c);
		}

		public static uint Max(uint a, uint b)
		{
			if (a <= b)
			{
				return b;
			}
			return a;
		}

		public static uint Max(uint a, uint b, uint c)
		{
			if (a > b)
			{
				if (a <= c)
				{
					return c;
				}
				return a;
			}
			if (b <= c)
			{
				return c;
			}
			return b;
		}

		public static uint Max(uint a, uint b, uint c, uint d)
		{
			if (a > b)
			{
				if (c <= d)
				{
					return Max(a, d);
				}
				return Max(a, c);
			}
			if (c <= d)
			{
				return Max(b, d);
			}
			return Max(b, c);
		}

		public static long Max(long a, long b)
		{
			if (a <= b)
			{
				return b;
			}
			return a;
		}

		public static long Max(long a, long b, long c)
		{
			if (a > b)
			{
				if (a <= c)
				{
					return c;
				}
				return a;
			}
			if (b <= c)
			{
				return c;
			}
			return b;
		}

		public static long Max(long a, long b, long c, long d)
		{
			if (a > b)
			{
				if (c <= d)
				{
					return Max(a, d);
				}
				return Max(a, c);
			}
			if (c <= d)
			{
				return Max(b, d);
			}
			return Max(b, c);
		}

		/// <summary>
		/// Mirrors the two-argument Min: b is returned unless a is strictly greater, so ties and a
		/// NaN in either argument yield b.
		/// </summary>
		public static double Max(double a, double b)
		{
			if (!(a > b))
			{
				return b;
			}
			return a;
		}

		public static double Max(double a, double b, double c)
		{
			if (a > b)
			{
				if (!(a > c))
				{
					return c;
				}
				return a;
			}
			if (!(b > c))
			{
				return c;
			}
			return b;
		}

		public static double Max(double a, double b, double c, double d)
		{
			if (a > b)
			{
				if (!(c > d))
				{
					return Max(a, d);
				}
				return Max(a, c);
			}
			if (!(c > d))
			{
				return Max(b, d);
			}
			return Max(b, c);
		}

		/// <summary>
		/// Orders the first pair once, then widens min and max from the ordered second pair. With a
		/// = 3, b = 1, c = 5, d = 0, the first pair gives min 1 and max 3. Because c &gt; d, d = 0
		/// becomes min and c = 5 becomes max.
		/// </summary>
		public static void MinMax(double a, double b, double c, double d, out double min, out double max)
		{
			if (a < b)
			{
				min = a;
				max = b;
			}
			else
			{
				min = b;
				max = a;
			}
			if (c < d)
			{
				if (c < min)
				{
					min = c;
				}
				if (d > max)
				{
					max = d;
				}
			}
			else
			{
				if (d < min)
				{
					min = d;
				}
				if (c > max)
				{
					max = c;
				}
			}
		}

		public static float Abs(float a)
		{
			if (!(a < 0f))
			{
				return a;
			}
			return 0f - a;
		}

		public static double Abs(double a)
		{
			if (!(a < 0.0))
			{
				return a;
			}
			return 0.0 - a;
		}

		public static int Abs(int a)
		{
			if (a >= 0)
			{
				return a;
			}
			return -a;
		}

		public static long Abs(long a)
		{
			if (a >= 0)
			{
				return a;
			}
			return -a;
		}

		/// <summary>
		/// A negative multiple is used by its magnitude, and a multiple of zero returns 0 for any
		/// value. Multiples of 1 or -1 skip the division. For example, Floor(7.3, 2) is
		/// Math.Floor(3.65) * 2 = 6.
		/// </summary>
		public static double Floor(double value, double multiple)
		{
			if (multiple < 0.0)
			{
				if (multiple == -1.0)
				{
					return Math.Floor(value);
				}
				multiple = 0.0 - multiple;
				return Math.Floor(value / multiple) * multiple;
			}
			if (multiple == 0.0)
			{
				return 0.0;
			}
			if (multiple == 1.0)
			{
				return Math.Floor(value);
			}
			return Math.Floor(value / multiple) * multiple;
		}

		/// <summary>
		/// Same handling of the multiple as Floor; e.g. Ceiling(7.3, 2) is Math.Ceiling(3.65) * 2 =
		/// 8.
		/// </summary>
		public static double Ceiling(double value, double multiple)
		{
			if (multiple < 0.0)
			{
				if (multiple == -1.0)
				{
					return Math.Ceiling(value);
				}
				multiple = 0.0 - multiple;
				return Math.Ceiling(value / multiple) * multiple;
			}
			if (multiple == 0.0)
			{
				return 0.0;
			}
			if (multiple == 1.0)
			{
				return Math.Ceiling(value);
			}
			return Math.Ceiling(value / multiple) * multiple;
		}

		/// <summary>
		/// Truncates toward zero: floor for non-negative values, ceiling for negative ones, so -2.7
		/// gives -2.
		/// </summary>
		public static double Int(double value)
		{
			if (!(value < 0.0))
			{
				return Math.Floor(value);
			}
			return Math.Ceiling(value);
		}

		public static double Int(double value, double multiple)
		{
			if (!(value < 0.0))
			{
				return Floor(value, multiple);
			}
			return Ceiling(value, multiple);
		}

		/// <summary>
		/// Rounds away from zero, so 2.1 gives 3 and -2.1 gives -3.
		/// </summary>
		public static double IntUp(double value)
		{
			if (!(value < 0.0))
			{
				return Math.Ceiling(value);
			}
			return Math.Floor(value);
		}

		public static double IntUp(double value, double multiple)
		{
			if (!(value < 0.0))
			{
				return Ceiling(value, multiple);
			}
			return Floor(value, multiple);
		}

		/// <summary>
		/// Negative digit counts round to tens, hundreds and so on. Round(1234, -2) divides by 100,
		/// rounds 12.34 to 12 and returns 1200. Math.Round with a digit count rounds halves to even
		/// by default.
		/// </summary>
		public static double Round(double value, int numOfDigits)
		{
			if (numOfDigits >= 0)
			{
				return Math.Round(value, numOfDigits);
			}
			double num = Int(Math.Pow(10.0, -numOfDigits));
			return Math.Round(value / num, 0) * num;
		}

		/// <summary>
		/// Positive digit counts scale up, truncate toward zero and scale back: Trunc(3.14159, 2)
		/// is Int(314.159) / 100 = 3.14. Negative counts use a fractional scale, so Trunc(1234, -2)
		/// is Int(12.34) / 0.01 = 1200.
		/// </summary>
		public static double Trunc(double value, int numOfDigits)
		{
			if (numOfDigits == 0)
			{
				return Int(value);
			}
			double num;
			if (numOfDigits > 0)
			{
				num = Int(Math.Pow(10.0, numOfDigits));
			}
			else
			{
				num = 1.0 / Math.Pow(10.0, -numOfDigits);
			}
			return Int(value * num) / num;
		}

		public static double Modulus(double value, double divisor)
		{
			return value % divisor;
		}

		/// <summary>
		/// Change of base through base-10 logarithms, e.g. Logarithm(2, 8) = log10(8) / log10(2) =
		/// 3.
		/// </summary>
		public static double Logarithm(double logbase, double value)
		{
			return Math.Log10(value) / Math.Log10(logbase);
		}

		public static int Factorial(int number)
		{
			int num = 1;
			for (int i = 2; i <= number; i++)
			{
				num *= i;
			}
			return num;
		}

		/// <summary>
		/// A NaN argument is ignored in favor of the other one, so NaN is returned only when both
		/// arguments are NaN.
		/// </summary>
		public static double MaxNaN(double a, double b)
		{
			if (double.IsNaN(a))
			{
				return b;
			}
			if (double.IsNaN(b))
			{
				return a;
			}
			if (a > b)
			{
				return a;
			}
			return b;
		}

		/// <summary>
		/// Same NaN rule as MaxNaN, returning the smaller value otherwise.
		/// </summary>
		public static double MinNaN(double a, double b)
		{
			if (double.IsNaN(a))
			{
				return b;
			}
			if (double.IsNaN(b))
			{
				return a;
			}
			if (a > b)
			{
				return b;
			}
			return a;
		}

		/// <summary>
		/// Rounds half away from zero by shifting 0.5 toward the value's sign and truncating with
		/// an int cast, so 2.5 gives 3 and -2.5 gives -3. The value must fit in the int range for
		/// that cast.
		/// </summary>
		public static double Round(double value)
		{
			if (value < 0.0)
			{
				return (int)(value - 0.5);
			}
			return (int)(value + 0.5);
		}

		public static decimal Floor(decimal value)
		{
			return Math.Floor(value);
		}

		public static decimal Ceiling(decimal value)
		{
			return Math.Ceiling(value);
		}

		/// <summary>
		/// Values within 1E-07 above an integer snap down to it, so 3.00000001 gives 3 rather than
		/// 4. All other values take the ordinary ceiling.
		/// </summary>
		public static double CeilingEpsilon(double value)
		{
			double num = Math.Floor(value);
			if (!EqualsEpsilon(value, num))
			{
				return Math.Ceiling(value);
			}
			return num;
		}

		/// <summary>
		/// Counterpart of CeilingEpsilon: values within 1E-07 below an integer snap up to it, so
		/// 2.99999999 gives 3 rather than 2.
		/// </summary>
		public static double FloorEpsilon(double value)
		{
			double num = Math.Ceiling(value);
			if (!EqualsEpsilon(value, num))
			{
				return Math.Floor(value);
			}
			return num;
		}

		public static bool EqualsEpsilon(double value1, double value2)
		{
			return EqualsEpsilon(value1, value2, 1E-07);
		}

		/// <summary>
		/// True when value2 lies in the closed interval [value1 - epsilon, value1 + epsilon].
		/// </summary>
		public static bool EqualsEpsilon(double value1, double value2, double epsilon)
		{
			if (value1 + epsilon >= value2)
			{
				return value1 - epsilon <= value2;
			}
			return false;
		}

		/// <summary>
		/// An empty array sums to zero.
		/// </summary>
		public static double Sum(double[] array)
		{
			int num = array.Length;
			double num2 = 0.0;
			for (int i = 0; i < num; i++)
			{
				num2 += array[i];
			}
			return num2;
		}

		public static int Sum(int[] array)
		{
			int num = array.Length;
			int num2 = 0;
			for (int i = 0; i < num; i++)
			{
				num2 += array[i];
			}
			return num2;
		}

		public static decimal Sum(decimal[] array)
		{
			int num = array.Length;
			decimal result = default(decimal);
			for (int i = 0; i < num; i++)
			{
				result += array[i];
			}
			return result;
		}

		/// <summary>
		/// Math.Atan2 returns angles in [-π, π], and negative results are shifted by 2π so the
		/// result lies in [0, 2π). For example, y = -1, x = 0 gives -π/2, which becomes 3π/2.
		/// </summary>
		public static double Atan2Normalized(double y, double x)
		{
			double num = Math.Atan2(y, x);
			if (!(num < 0.0))
			{
				return num;
			}
			return num + Math.PI * 2.0;
		}
	}
}
