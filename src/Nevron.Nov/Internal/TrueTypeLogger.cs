/*
 * Gives one shared logger, Instance, whose methods format text about char arrays, glyph runs,
 * instruction boundaries, CVT reads and named values. Each method passes that text to WriteLine,
 * which returns at once unless Enabled is set. Close disposes any open writer.
 */
using System;
using System.IO;

namespace Nevron.Nov.Internal
{
	internal class TrueTypeLogger
	{
		internal int InstructionCounter;

		private System.IO.StreamWriter writer;
		private int indent;
		private bool enabled;

		public static TrueTypeLogger Instance = new TrueTypeLogger();
		public static string TtfLogPath = "c:\\temp\\ttflog.txt";
		public static string NevLogPath = "c:\\temp\\nevlog.txt";

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public int Indent
		{
			get { return indent; }
			set { indent = value; }
		}

		public void LogCharArray(char[] chars)
		{
			// For the chars 'A' and 'B' the text is "Char Count 2 chars - [65][66]".
			string text = "Char Count " + chars.Length + " chars - ";
			for (int i = 0; i < chars.Length; i++)
				text += "[" + (int)chars[i] + "]";
			WriteLine(text);
		}

		public void LogGlyphRun(Nevron.Nov.TrueType.NGlyphRun run)
		{
			string text = string.Empty;

			int count = run.GlyphCount;
			text = "Glyph Count " + count + " Glyphs - ";

			for (int i = 0; i < count; i++)
				text += "[" + run.Glyphs[i].flj + "]";

			WriteLine(text);
		}

		public void ResetInstructionCount()
		{
			InstructionCounter = 0;
		}

		public void LogInstructionBegin()
		{
			WriteLine("INSTRUCTION BEGIN " + InstructionCounter);
		}

		public void LogInstructionEnd()
		{
			// The counter rises only after the end entry is formatted, so a begin and end pair
			// carries the same number.
			WriteLine("INSTRUCTION END " + InstructionCounter++);
		}

		public void LogReadCvt(int index, double value)
		{
			WriteLine("ReadCVT [" + index + "] = [" + ValueConverter.ssj(value) + "]");
		}

		public void LogValue(string name, int value)
		{
			WriteLine(name + " [" + value + "]");
		}

		public void WriteLine(string text)
		{
			if (!enabled)
				return;
		}

		public void Close()
		{
			// Close the file
			CloseFile();
		}

		private void CloseFile()
		{
			// Clearing the field makes a second Close harmless.
			if (writer != null)
			{
				writer.Dispose();
				writer = null;
			}
		}
	}
}
