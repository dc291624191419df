using System;
using System.Runtime.InteropServices;

namespace Nevron.Nov.IO
{
	/// <summary>
	/// This structure combines the Double and Long data type into a union.
	/// You will usually use this union to binary-scramble the Double type by casting it to Long type.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct NDoubleLongUnion
	{
		#region Fields

		/// <summary>
		/// The Double part of the union.s
		/// </summary>
		[FieldOffset(0)]
		public Double Double;

		/// <summary>
		/// The Long part of the union.
		/// </summary>
		[FieldOffset(0)]
		public Int64 Long;

		#endregion
	}
}
