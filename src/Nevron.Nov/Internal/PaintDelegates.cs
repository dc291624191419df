/*
 * Declares two paint callback signatures over a source and a float rectangle, one also passing
 * caller state.
 */
namespace Nevron.Nov.Internal
{
	internal class PaintDelegates
	{
		public delegate void ExtendedPaintHandler(object source, float x, float y, float width,
						float height, object state);


		public delegate void RectanglePaintHandler(object source, float x, float y, float width, float height);


	}
}
