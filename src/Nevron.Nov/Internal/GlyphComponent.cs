/*
 * One part of a composite glyph: the referenced glyph index, its flags, two placement arguments
 * and a 2x2 transform. ApplyTransform multiplies an outline's points by the matrix, and
 * ComputeOffsets moves an outline into place.
 */
using System;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal struct GlyphComponent
	{
		public ushort GlyphIndex;

		public ushort Flags;

		public int Argument1;

		public int Argument2;

		internal double ScaleX;

		internal double Scale01;

		internal double Scale10;

		internal double ScaleY;

		internal void ApplyTransform(GlyphOutline outline)
		{
			// The mask 200 covers bits 8, 64 and 128, so the transform is applied only when a
			// scale was read; otherwise the points stay unchanged.
			if ((Flags & 200) == 0)
			{
				return;
			}
			double[] xs = outline.XCoordinates;
			double[] ys = outline.YCoordinates;
			int count = outline.XCoordinates.Length;
			double x;
			double y;
			double scaleX = ScaleX;
			double scale01 = Scale01;
			double scale10 = Scale10;
			double scaleY = ScaleY;
			for (int i = 0; i < count; i++)
			{
				x = xs[i];
				y = ys[i];
				// For example, with ScaleX 2, ScaleY 0.5 and both cross terms 0, the point (10, 4)
				// becomes (20, 2).
				double newX = x * scaleX + y * scale01;
				double newY = x * scale10 + y * scaleY;
				xs[i] = newX;
				ys[i] = newY;
			}
		}

		internal void ComputeOffsets(GlyphOutline outline, double xScale, double yScale)
		{
			double[] xs = outline.XCoordinates;
			double[] ys = outline.YCoordinates;
			double offsetX = 0.0;
			double offsetY = 0.0;
			// Without bit 2 the arguments are point indices, and the offset is the difference
			// between those two points in this outline. The unsigned casts turn negative indices
			// into huge values, so any out-of-range index leaves a zero offset.
			if ((Flags & 2) == 0)
			{
				if ((uint)Argument1 < (uint)xs.Length && (uint)Argument2 < (uint)xs.Length && (uint)Argument1 < (uint)ys.Length && (uint)Argument2 < (uint)ys.Length)
				{
					offsetX = xs[Argument1] - xs[Argument2];
					offsetY = ys[Argument1] - ys[Argument2];
				}
			}
			else
			{
				offsetX = (double)Argument1 * xScale;
				offsetY = (double)Argument2 * yScale;
				bool unscaledOffset = (Flags & 4096) != 0;
				bool scaledOffset = (Flags & 2048) != 0;
				// applyScale is false only when bit 4096 is set and bit 2048 is not. Otherwise,
				// with a transform present, the offsets are multiplied by sqrt(ScaleX²+Scale01²)
				// and sqrt(Scale10²+ScaleY²); for example, ScaleX 2 with the other terms 0 doubles
				// offsetX.
				bool applyScale = !unscaledOffset | scaledOffset;
				if (applyScale && (Flags & 200) != 0)
				{
					double lengthX = Math.Sqrt(ScaleX * ScaleX + Scale01 * Scale01);
					double lengthY = Math.Sqrt(Scale10 * Scale10 + ScaleY * ScaleY);
					offsetX *= lengthX;
					offsetY *= lengthY;
				}
			}
			// Bit 4 rounds both offsets to whole numbers before the translation.
			if ((Flags & 4) != 0)
			{
				offsetX = Rounding.RoundToWhole(offsetX);
				offsetY = Rounding.RoundToWhole(offsetY);
			}
			outline.Translate(offsetX, offsetY);
		}
	}
}
