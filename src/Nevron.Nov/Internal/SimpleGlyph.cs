/*
 * Parses a glyph made of contours and turns it into an outline for rendering. Read decodes end
 * points, instructions, run-length point flags and delta-coded coordinates. CreatePointSet copies
 * these into a new GlyphOutline, marking each point as on or off the curve. Apply keeps an
 * unscaled copy, scales the outline and runs the interpreter; when the state belongs to a
 * composite component, it also applies that component's transform.
 */
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal class SimpleGlyph : GlyphDescription
	{
		public short ContourCount;

		public ushort[] EndPoints;

		public byte[] PointFlags;

		public double[] XCoordinates;

		public double[] YCoordinates;

		public SimpleGlyph(short contourCount)
		{
			ContourCount = contourCount;
		}

		internal override bool Apply(StateStack stack)
		{
			// A glyph with no contours has no outline, and Apply returns false.
			GlyphOutline outline = CreatePointSet();
			if (outline == null)
			{
				return false;
			}
			GlyphOutlineState state = stack.current;
			state.scaledOutline = outline;
			// The clone is taken before scaling, so originalOutline stays in font units.
			state.originalOutline = ((state.scaledOutline == null) ? null : state.scaledOutline.Clone());
			ScaledFont font = stack.context;
			state.UpdateBounds(stack.context);
			state.scaledOutline.Scale(font.scaler.ScaleX, font.scaler.ScaleY);
			state.glyph = this;
			bool result = stack.context.InterpretGlyph(stack);
			// The composite path sets isOpen on each component state, so stand-alone glyphs skip
			// the component transform.
			if (state.isOpen)
			{
				state.glyphData.ApplyTransform(state.scaledOutline);
				state.glyphData.ApplyTransform(state.hintedOutline);
				state.glyphData.ApplyTransform(state.originalOutline);
			}
			return result;
		}

		public override void Read(BufferedStreamReader reader)
		{
			XMin = reader.ReadInt16BE();
			YMin = reader.ReadInt16BE();
			XMax = reader.ReadInt16BE();
			YMax = reader.ReadInt16BE();
			int contourCount = ContourCount;
			ushort[] endPoints = new ushort[contourCount];
			for (int i = 0; i < contourCount; i++)
			{
				endPoints[i] = reader.ReadUInt16BE();
			}
			ushort instructionLength = reader.ReadUInt16BE();
			if (instructionLength > 0)
			{
				Instructions = reader.ReadBytes(instructionLength);
			}
			// With no contours, the point arrays are left null once the instructions have been
			// read.
			if (contourCount == 0)
			{
				return;
			}
			EndPoints = endPoints;
			// The last end point is the highest point index, so the count is one more; for
			// example, end points 3 and 9 give 10 points.
			int pointCount = endPoints[contourCount - 1] + 1;
			byte[] flags = new byte[pointCount];
			PointFlags = flags;
			for (int i = 0; i < pointCount; i++)
			{
				byte flag = reader.ReadByte();
				flags[i] = flag;
				// Bit 8 means the next byte is a repeat count for this flag. Repeats past
				// pointCount are dropped, but the count byte is still consumed.
				if ((flag & 8) != 0)
				{
					byte repeatCount = reader.ReadByte();
					for (int r = 0; r < repeatCount && i + 1 < pointCount; r++)
					{
						flags[++i] = flag;
					}
				}
			}
			double[] xCoordinates = new double[pointCount];
			double[] yCoordinates = new double[pointCount];
			XCoordinates = xCoordinates;
			YCoordinates = yCoordinates;
			int coordinate = 0;
			for (int i = 0; i < pointCount; i++)
			{
				int delta = 0;
				byte flag = flags[i];
				// For x, bit 2 reads one unsigned byte that is positive when bit 0x10 is set.
				// Without bit 2, a set bit 0x10 means no change; otherwise a signed 16-bit delta
				// follows.
				if ((flag & 2) != 0)
				{
					delta = reader.ReadByte();
					if ((flag & 0x10) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flag & 0x10) == 0)
				{
					delta = reader.ReadInt16BE();
				}
				// Coordinates are running sums; for example, deltas 10, -3 and 5 give 10, 7 and
				// 12.
				coordinate += delta;
				xCoordinates[i] = coordinate;
			}
			// y uses the same scheme with bits 4 and 0x20, and all y values follow all x values.
			coordinate = 0;
			for (int i = 0; i < pointCount; i++)
			{
				int delta = 0;
				byte flag = flags[i];
				if ((flag & 4) != 0)
				{
					delta = reader.ReadByte();
					if ((flag & 0x20) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flag & 0x20) == 0)
				{
					delta = reader.ReadInt16BE();
				}
				coordinate += delta;
				yCoordinates[i] = coordinate;
			}
		}

		internal GlyphOutline CreatePointSet()
		{
			if (ContourCount == 0)
			{
				return null;
			}
			ChannelFlags[] pointKinds = new ChannelFlags[PointFlags.Length];
			byte[] flags = PointFlags;
			for (int count = flags.Length, i = 0; i < count; i++)
			{
				bool onCurve = (flags[i] & 1) != 0;
				if (onCurve)
				{
					pointKinds[i] = ChannelFlags.Value1;
				}
				else
				{
					pointKinds[i] = ChannelFlags.Value3;
				}
			}
			// Every array is cloned, so scaling and hinting the outline leave the parsed glyph
			// unchanged.
			return new GlyphOutline(ContourCount, (ushort[])EndPoints.Clone(), (ChannelFlags[])pointKinds.Clone(), (double[])XCoordinates.Clone(), (double[])YCoordinates.Clone());
		}
	}
}
