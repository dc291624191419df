/*
 * Base for glyph records that hold a bounding box and optional instruction bytes. Subclasses parse
 * themselves in Read and build outlines in Apply.
 */
namespace Nevron.Nov.Internal
{
	internal abstract class GlyphDescription : IFontRecord
	{
		public double XMin;

		public double YMin;

		public double XMax;

		public double YMax;

		public byte[] Instructions;

		internal abstract bool Apply(StateStack stack);

		public abstract void Read(BufferedStreamReader reader);
	}
}
