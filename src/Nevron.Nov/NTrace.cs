/*
 * Writes messages to the System.Diagnostics.Trace listeners. WriteException writes the message,
 * then one line per exception along the InnerException chain, labelling the outermost one
 * differently. It finishes with the outermost exception's stack trace when one exists.
 */
using System;
using System.Diagnostics;

namespace Nevron.Nov
{
	public static class NTrace
	{
		public static void WriteLine(string message)
		{
			Trace.WriteLine(message);
		}

		public static void WriteException(string message, Exception ex)
		{
			WriteLine(message + ". Exception info follows: ");
			for (Exception innerException = ex; innerException != null; innerException = innerException.InnerException)
			{
				if (innerException == ex)
				{
					WriteLine("   Exception Message: " + innerException.Message);
					continue;
				}
				WriteLine("   Inner Exception Message: " + innerException.Message);
			}
			if (ex.StackTrace != null)
			{
				WriteLine("   Stack Trace Was: ");
				WriteLine(ex.StackTrace);
			}
		}
	}
}
