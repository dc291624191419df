/*
 * Reads a glyph built from other glyphs and assembles its outline when it is applied. Read adds
 * one component per record until a record's flags lack bit 32, then may read trailing
 * instructions. Apply pushes a state for each component, has the font load that component's curve,
 * shifts the component's outlines into place and concatenates them onto the parent state. Metrics
 * come from the first component flagged with bit 512; otherwise bounds are recomputed. The
 * composite's own instructions, if any, run last.
 */
using System;
using Nevron.Nov.DataStructures;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal class CompositeGlyph : GlyphDescription
	{
		internal NList<GlyphComponent> Components;

		public CompositeGlyph()
		{
			Components = new NList<GlyphComponent>(1);
		}

		internal override bool Apply(StateStack stack)
		{
			int count = Components.ItemCount;
			GlyphComponent[] components = Components.Storage;
			GlyphOutline originalOutline = new GlyphOutline();
			GlyphOutline scaledOutline = new GlyphOutline();
			GlyphOutline hintedOutline = new GlyphOutline();
			ScaledFont font = stack.context;
			double scaleX = font.scaler.ScaleX;
			double scaleY = font.scaler.ScaleY;
			bool metricsCopied = false;
			// state is captured before any push, so it stays the parent's state while
			// stack.current changes for each component.
			GlyphOutlineState state = stack.current;
			state.glyph = this;
			state.isClosed = true;
			// One range per component. A component whose curve fails to load leaves its entry as
			// the default range.
			state.contourRanges = new NRangeI[count];
			for (int i = 0; i < count; i++)
			{
				GlyphComponent component = components[i];
				GlyphOutlineState componentState = new GlyphOutlineState();
				componentState.contourIndex = component.GlyphIndex;
				componentState.isOpen = true;
				componentState.glyphData = component;
				stack.Push(componentState);
				if (font.TryLoadCurve(stack))
				{
					// The original outline is offset at unit scale, while the scaled and hinted
					// outlines use the font's scale factors, so each offset stays in its own
					// outline's units.
					component.ComputeOffsets(componentState.originalOutline, 1.0, 1.0);
					component.ComputeOffsets(componentState.scaledOutline, scaleX, scaleY);
					component.ComputeOffsets(componentState.hintedOutline, scaleX, scaleY);
					// first is the number of points already appended, so the range covers this
					// component's points in the combined outline. For example, after 10 points a
					// 6-point component gets 10..15.
					int first = originalOutline.XCoordinates.Length;
					int last = first + componentState.originalOutline.XCoordinates.Length - 1;
					state.contourRanges[i] = new NRangeI(first, last);
					originalOutline.Append(componentState.originalOutline);
					scaledOutline.Append(componentState.scaledOutline);
					hintedOutline.Append(componentState.hintedOutline);
					// Start and end points come only from component 0, and only when it loaded.
					if (i == 0)
					{
						state.startPoint = componentState.startPoint;
						state.endPoint = componentState.endPoint;
					}
				}
				// The pop happens whether or not loading succeeded, which keeps the stack balanced
				// for the next component.
				stack.Pop();
				// After the pop, stack.current is the parent again. Only the first component with
				// bit 512 hands its state over through CopyTo; later flagged components are
				// ignored.
				if (!metricsCopied && (component.Flags & 512) != 0)
				{
					componentState.CopyTo(stack.current);
					metricsCopied = true;
				}
			}
			state.originalOutline = originalOutline;
			state.scaledOutline = scaledOutline;
			state.hintedOutline = hintedOutline;
			// Bounds are recomputed from the combined outlines only when no component supplied
			// metrics.
			if (!metricsCopied)
			{
				state.UpdateBounds(stack.context);
			}
			// The composite's own instructions run after all three combined outlines are in place
			// on the state.
			if (Instructions != null)
			{
				font.InterpretGlyph(stack);
			}
			return true;
		}

		public override void Read(BufferedStreamReader reader)
		{
			XMin = IndexConverter.ToDouble(reader.ReadInt16BE());
			YMin = IndexConverter.ToDouble(reader.ReadInt16BE());
			XMax = IndexConverter.ToDouble(reader.ReadInt16BE());
			YMax = IndexConverter.ToDouble(reader.ReadInt16BE());
			// flags is declared outside the loop because the last component's flags decide both
			// when the loop ends and whether instructions follow.
			ushort flags = 0;
			do
			{
				GlyphComponent component = default(GlyphComponent);
				flags = reader.ReadUInt16BE();
				component.Flags = flags;
				component.GlyphIndex = reader.ReadUInt16BE();
				// Bit 1 selects two 16-bit arguments; otherwise the arguments are signed bytes.
				if ((flags & 1) != 0)
				{
					component.Argument1 = reader.ReadInt16BE();
					component.Argument2 = reader.ReadInt16BE();
				}
				else
				{
					component.Argument1 = reader.ReadSByte();
					component.Argument2 = reader.ReadSByte();
				}
				// Bit 8 gives one uniform scale, bit 64 separate x and y scales, and bit 128 a
				// full 2x2 matrix read in the order ScaleX, Scale10, Scale01, ScaleY. With none of
				// these bits set, the identity is stored.
				if ((flags & 8) != 0)
				{
					component.ScaleX = CoordinateConverter.ToDouble(reader.ReadInt16BE());
					component.ScaleY = component.ScaleX;
					component.Scale01 = 0.0;
					component.Scale10 = 0.0;
				}
				else if ((flags & 64) != 0)
				{
					component.ScaleX = CoordinateConverter.ToDouble(reader.ReadInt16BE());
					component.ScaleY = CoordinateConverter.ToDouble(reader.ReadInt16BE());
					component.Scale01 = 0.0;
					component.Scale10 = 0.0;
				}
				else if ((flags & 128) != 0)
				{
					component.ScaleX = CoordinateConverter.ToDouble(reader.ReadInt16BE());
					component.Scale10 = CoordinateConverter.ToDouble(reader.ReadInt16BE());
					component.Scale01 = CoordinateConverter.ToDouble(reader.ReadInt16BE());
					component.ScaleY = CoordinateConverter.ToDouble(reader.ReadInt16BE());
				}
				else
				{
					component.ScaleX = 1.0;
					component.Scale01 = 0.0;
					component.Scale10 = 0.0;
					component.ScaleY = 1.0;
				}
				Components.Add(component);
			}
			while ((flags & 32) != 0);
			// Bit 256 on the last component means a 16-bit instruction length and that many bytes
			// follow. A zero length leaves Instructions null.
			if ((flags & 256) != 0)
			{
				int instructionLength = reader.ReadUInt16BE();
				if (instructionLength > 0)
				{
					Instructions = reader.ReadBytes(instructionLength);
				}
			}
		}
	}
}
