using System;
using System.Runtime.InteropServices;

namespace Nevron.Nov.IO
{
	/// <summary>
	/// Combines the <c>Single</c> and <c>Int32</c> into a 32-bit union.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct NSingleIntUnion
	{
		#region Fields

		/// <summary>
		/// The <c>single</c> part of the union.s
		/// </summary>
		[FieldOffset(0)]
		public Single Single;

		/// <summary>
		/// The <c>int</c> part of the union.
		/// </summary>
		[FieldOffset(0)]
		public Int32 Int;
		#endregion
	}
}
