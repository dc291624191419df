/*
 * Debug-only helpers for assertions, messages, style-state checks and walking exception chains.
 * Each method is marked Conditional("DEBUG"), so the compiler drops every call, including the
 * evaluation of its arguments, unless the calling code is built with the DEBUG symbol defined.
 */
using System;
using System.Diagnostics;
using Nevron.Nov.Internal;

namespace Nevron.Nov
{
	public class NDebug
	{
		[Conditional("DEBUG")]
		public static void Assert(bool condition)
		{
		}

		[Conditional("DEBUG")]
		public static void Assert(bool condition, string message)
		{
		}

		[Conditional("DEBUG")]
		public static void WriteLine(string message)
		{
		}

		[Conditional("DEBUG")]
		internal static void ValidateState(TextStyleSet state, string message)
		{
			if (TextStyleSet.DefaultMode == default(TextStyleSet.StyleMode))
			{
				_ = state.Flag;
			}
		}

		[Conditional("DEBUG")]
		public static void WriteException(string message, Exception ex)
		{
			for (Exception innerException = ex; innerException != null; innerException = innerException.InnerException)
			{
			}
			_ = ex.StackTrace;
		}
	}
}
