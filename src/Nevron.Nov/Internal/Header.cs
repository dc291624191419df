/*
 * Struct of three unsigned 16-bit fields, one signed 16-bit Delta and a 32-bit Length.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal struct Header
	{
		internal ushort Major;

		internal ushort Minor;

		internal short Delta;

		internal ushort Flags;

		internal int Length;
	}
}
