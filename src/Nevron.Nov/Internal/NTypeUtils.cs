/*
 * Returns an enum's last value as Enum.GetValues orders them, by value, and passes strings through
 * unchanged.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal class EnumHelper
	{
		public static TEnum GetLastEnumValue<TEnum> ()
			where TEnum : struct
		{
			Array values = Enum.GetValues (typeof(TEnum));
			return (TEnum)values.GetValue (values.Length - 1);
		}
	}

	internal class PassthroughHelper
	{
		public static string Identity(string text)
		{
			return text;
		}
	}
}
