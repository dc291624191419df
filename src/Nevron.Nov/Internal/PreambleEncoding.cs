/*
 * Abstract base for encodings that expose signature bytes through Preamble, which EncodingDetector
 * compares against input.
 */
using System;

namespace Nevron.Nov.Internal
{
	#region PreambleEncoding 

	internal abstract class PreambleEncoding : Nevron.Nov.Text.NEncoding
	{
		public PreambleEncoding()
		{
		}

		internal abstract Byte[] Preamble { get; }
	}
	#endregion
}
