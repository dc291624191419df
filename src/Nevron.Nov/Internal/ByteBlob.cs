using Nevron;
using Nevron.Nov.Graphics;
using Nevron.Nov.Text;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Wrapper for functions
	/// </summary>
	internal struct ByteBlob : INDeeplyCloneable
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="functions"></param>
		public ByteBlob(byte[] functions)
		{
			// The array is stored as passed, not copied.
			Bytes = functions;
		}

		/// <summary>
		/// Returns a deep clone.
		/// </summary>
		/// <returns></returns>
		public object DeepClone()
		{
			// The byte array is copied, so the clone shares no bytes with this instance. A null
			// Bytes throws here.
			return new ByteBlob((byte[])Bytes.Clone());
		}

		public byte[] Bytes;
	};
}
