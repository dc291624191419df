using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	// interface for different tables' readers.
	// every table has to derive from it.

	/// <summary>
	/// Base class for parsers of OpenType tables.
	/// </summary>
	internal abstract class FontTable
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="nodeParent"></param>
		/// <param name="offset"></param>
		public FontTable(FontTable nodeParent, uint offset)
		{
			// Parent is null only for the root, and AbsoluteOffset stops there.
			Parent = nodeParent;
			Offset = offset;
		}

	    public readonly FontTable Parent;

	    /// <summary>
		/// Returns the host font.
		/// </summary>
		protected virtual FontFileReader Source
		{
			get
			{
				// Delegates up the parent chain. A root table must override this, or a null Parent
				// throws here.
				return Parent.Source;
			}
		}

		/// <summary>
		/// Stream reader relative to the beginning of the current node and any ancestor nodes.
		/// </summary>
		/// <returns></returns>
		internal BufferedStreamReader CreateReader()
		{
			BufferedStreamReader reader = Source;
			// Position at this table's start. Read right after creating the reader, because the
			// position is set on whatever Source returns.
			reader.Offset = AbsoluteOffset;
			return reader;
		}

		/// <summary>
		/// Creates a stream reader offset from the beginning of the current node and any ancestor nodes.
		/// </summary>
		/// <param name="offset"></param>
		/// <returns></returns>
		internal BufferedStreamReader CreateReaderAtOffset(uint offset)
		{
			BufferedStreamReader reader = Source;
			// The offset is relative to this table. For example, 8 on a table at 216 reads from
			// 224.
			reader.Offset = AbsoluteOffset + offset;
			return reader;
		}

		/// <summary>
		/// Stream reader, where the read position is offset from the beginning of the stream.
		/// </summary>
		/// <param name="streamOffset"></param>
		/// <returns></returns>
		internal BufferedStreamReader CreateReaderAbsolute(uint streamOffset)
		{
			BufferedStreamReader reader = Source;
			// Ignores this table's offset and its ancestors' offsets.
			reader.Offset = streamOffset;
			return reader;
		}

		/// <summary>
		/// Returns the offset to this node from the beginning of the stream.
		/// </summary>
		protected uint AbsoluteOffset
		{
			get
			{
				// Sums this offset with every ancestor's. For example, a table at 16 under a
				// parent at 200 under a root at 0 gives 216. The sum is uint, so in an unchecked
				// context it wraps rather than throws.
				uint offset = this.Offset;

				FontTable node = this.Parent;
				while (node != null)
				{
					offset += node.Offset;
					node = node.Parent;
				}

				return offset;
			}
		}

		/// <summary>
		/// Returns the stream reader.
		/// </summary>
		protected BufferedStreamReader RawReader
		{
			get
			{
				return Source;
			}
		}

		/// <summary>
		/// Reads the table data.
		/// </summary>
		public abstract void Read();

		/// <summary>
		/// Contains the offset
		/// </summary>
		public uint Offset;
	};
}
