using System;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Describes the sampling grid used when a glyph is rasterized.
	/// </summary>
	internal struct RasterGrid
	{ 
		internal double PointSize;
		internal int SampleCount;
		internal bool IsDirty;
		internal bool IsLocked;
		internal bool UsesHinting;
		internal double SampleWidth;
		internal double SampleHeight;
		internal double PixelWidth;
		internal double PixelHeight;
		internal double[] ScratchValues;

		/// <summary>
		/// Creates a new raster grid.
		/// </summary>
		public RasterGrid(
			float horizontalDpi, 
			float verticalDpi, 
			float pointSize, 
			int sampleCount, 
			bool invalid, 
			bool usesHinting)
		{
			SampleCount = sampleCount;
			IsDirty = false;
			IsLocked = false;
			UsesHinting = usesHinting;
			PointSize = pointSize;
			// Points become pixels at 72 points per inch. 12 pt at 96 dpi gives 16 pixels.
			PixelWidth = PointSize * horizontalDpi / 72.0 ;
			PixelHeight = PointSize * verticalDpi / 72.0;
			ScratchValues = new double[4];
			// Each sample is a 1 / sampleCount share of a pixel. A sampleCount of zero gives an
			// infinite size.
			SampleWidth = PixelWidth / sampleCount;
			SampleHeight = PixelHeight / sampleCount;
		}
	}

	/// <summary>
	/// Holds the points of a glyph outline in original, transformed and grid form,
	/// together with the contour ends and the point flags.
	/// </summary>
	internal sealed class GlyphOutline2
	{

		/// <summary>
		/// Original X values.
		/// </summary>
		internal double[] OriginalX;

		/// <summary>
		/// Original Y values.
		/// </summary>
		internal double[] OriginalY;

		/// <summary>
		/// Transformed X values.
		/// </summary>
		internal double[] TransformedX;

		/// <summary>
		/// Transformed Y values.
		/// </summary>
		internal double[] TransformedY;
		internal double[] GridX;
		internal double[] GridY;

		/// <summary>
		/// The number of contours that make up the profile shape.
		/// </summary>
		internal short ContourCount;

		/// <summary>
		/// The index of the last points of the profile contours.
		/// </summary>
		internal ushort[] ContourEnds;

		/// <summary>
		/// The flags of the profile points.
		/// </summary>
		internal ChannelFlags[] PointFlags;
		internal TextLayoutState Transform;

		/// <summary>
		/// For cloning.
		/// </summary>
		internal GlyphOutline2()
		{
		}

		internal GlyphOutline2(TextLayoutState transform)
		{
			Transform = transform;
		}

		/// <summary>
		/// Gets a value indicating whether this profile has transformed points.
		/// </summary>
		internal bool HasTransformedPoints
		{
			get
			{
				return TransformedX != null;
			}
		}

		/// <summary>
		/// Gets the count of points in the glyph profile.
		/// </summary>
		internal int PointCount
		{
			get
			{
				return OriginalX.Length;
			}
		}

		/// <summary>
		/// Gets the original outline without its last four points.
		/// </summary>
		internal GlyphOutline OutlineWithoutPhantoms
		{
			get
			{
				// The last four points are the underline points added by SetupDecoratedOutline.
				// The outline needs at least four points.
				double[] xValues = new double[OriginalX.Length - 4];
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(OriginalX, xValues, OriginalX.Length - 4);
				double[] yValues = new double[OriginalY.Length - 4];
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(OriginalY, yValues, OriginalY.Length - 4);
				return new GlyphOutline(this.ContourCount, (ushort[])this.ContourEnds.Clone(), (ChannelFlags[])this.PointFlags.Clone(), xValues, yValues);
			}
		}

		/// <summary>
		/// Gets the transformed shape description. 
		/// </summary>
		internal GlyphOutline TransformedOutline
		{
			get
			{
				return new GlyphOutline(this.ContourCount, (ushort[])this.ContourEnds.Clone(), (ChannelFlags[])this.PointFlags.Clone(), (double[])this.TransformedX.Clone(), (double[])this.TransformedY.Clone());
			}
		}

		/// <summary>
		/// Gets the original shape description. 
		/// </summary>
		internal GlyphOutline OriginalOutline
		{
			get
			{
				return new GlyphOutline(this.ContourCount, (ushort[])this.ContourEnds.Clone(), (ChannelFlags[])this.PointFlags.Clone(), (double[])this.OriginalX.Clone(), (double[])this.OriginalY.Clone());
			}
		}

		/// <summary>
		/// Initializes the glyph profile to a profile with the specified number of points.
		/// </summary>
		internal void Initialize(int pointCount)
		{
			this.ContourCount = (short)1;
			this.ContourEnds = new ushort[1];
			ContourEnds[0] = (ushort)(pointCount - 1);
			this.OriginalX = new double[pointCount];
			this.OriginalY = new double[pointCount];
			this.TransformedX = new double[pointCount];
			this.TransformedY = new double[pointCount];
			this.PointFlags = new ChannelFlags[pointCount];
			int i;
			for (i = 0; i < pointCount; i++)
			{
				OriginalX[i] = 0;
				OriginalY[i] = 0;
				TransformedX[i] = 0;
				TransformedY[i] = 0;
				PointFlags[i] = ChannelFlags.Value3;
			}
		}

		/// <summary>
		/// Fills the profile with the contours of the passed glyph shape and appends
		/// the four points of the underline.
		/// </summary>
		internal void SetupDecoratedOutline(GlyphOutlineState state, double offset, double scale)
		{
			GlyphOutline pathData = state.hje;
			GlyphOutline outline = state.ije;
			int pointCount = outline.jsj.Length;
			// Four extra points are kept at the end for the underline. Contour ends come from the
			// outline, so the extra points are not in any contour.
			int totalCount = pointCount + 4;
			OriginalX = new double[totalCount];
			OriginalY = new double[totalCount];
			TransformedX = new double[totalCount];
			TransformedY = new double[totalCount];
			GridX = new double[totalCount];
			GridY = new double[totalCount];
			PointFlags = new ChannelFlags[totalCount];
			int index = pointCount;
			NRectangle outlineBounds = outline.esj();
			
			NRectangle pathBounds = pathData.esj();
			// rectangle that surrounds the underline
			double lineWidth = state.minX;
			double lineTop = pathBounds.Bottom * scale + state.maxY;
			double lineBottom = lineTop - state.maxX;

			// The closed case copies points from the third outline. The rounded grid values are
			// filled in later, after the underline points are set.
			if (state.isClosed)
			{
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(state.jje.jsj, OriginalX, pointCount);
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(state.jje.ksj, OriginalY, pointCount);
				Nevron.Nov.DataStructures.NArrayHelpers<ChannelFlags>.Copy(outline.isj, PointFlags, pointCount);
			}
			else
			{
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(pathData.jsj, GridX, pointCount);
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(pathData.ksj, GridY, pointCount);
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(outline.jsj, TransformedX, pointCount);
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(outline.ksj, TransformedY, pointCount);
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(outline.jsj, OriginalX, pointCount);
				Nevron.Nov.DataStructures.NArrayHelpers<System.Double>.Copy(outline.ksj, OriginalY, pointCount);
				Nevron.Nov.DataStructures.NArrayHelpers<ChannelFlags>.Copy(outline.isj, PointFlags, pointCount);
				double startY = state.startY;
				double startX = state.startX;
				double endY = state.endY;
				double endX = state.endX;
				double right = startX;
				double top = pathBounds.Bottom + endY;
				double bottom = top - endX;
				this.GridX[index] = 0;
				this.GridY[index] = 0;
				index++;
				this.GridX[index] = right;
				this.GridY[index] = 0;
				index++;
				this.GridX[index] = 0;
				this.GridY[index] = top;
				index++;
				this.GridX[index] = 0;
				this.GridY[index] = bottom;
				// Rewinds the index so the shared underline code below overwrites the same four
				// slots in the original arrays.
				index = pointCount;
				this.TransformedX[index] = 0;
				this.TransformedY[index] = 0;
				index++;
				this.TransformedX[index] = Rounding.RoundTo64ths(lineWidth);
				this.TransformedY[index] = 0;
				index++;
				this.TransformedX[index] = 0;
				this.TransformedY[index] = Rounding.RoundTo64ths(lineTop);
				index++;
				this.TransformedX[index] = 0;
				this.TransformedY[index] = Rounding.RoundTo64ths(lineBottom);
				index = pointCount;
			}

			//now we set the underline contour of the profile. It takes the last 4 points
			// x and y coordinates
			double underlineLeft = Rounding.RoundToWhole(outlineBounds.X - state.minY);
			double underlineRight = underlineLeft + Rounding.RoundToWhole(state.minX);
			double underlineY = outlineBounds.Bottom + state.maxY;
			double underlineBase = Rounding.RoundToWhole(underlineY) - Rounding.RoundToWhole(state.maxX);
			OriginalX[index] = underlineLeft;
			this.OriginalY[index] = 0;
			PointFlags[index] = ChannelFlags.Value3;
			index++;
			this.OriginalX[index] = underlineRight;
			this.OriginalY[index] = 0;
			PointFlags[index] = ChannelFlags.Value3;
			index++;

			if (state.isClosed)
			{
				this.OriginalX[index] = 0;
				this.OriginalY[index] = state.startPoint.Y;
				PointFlags[index] = ChannelFlags.Value3;
				index++;
				this.OriginalX[index] = 0;
				this.OriginalY[index] = state.endPoint.Y;
				PointFlags[index] = ChannelFlags.Value3;
			}
			else
			{
				this.OriginalX[index] = 0;
				this.OriginalY[index] = underlineY;
				PointFlags[index] = ChannelFlags.Value3;
				index++;
				this.OriginalX[index] = 0;
				this.OriginalY[index] = underlineBase;
				PointFlags[index] = ChannelFlags.Value3;
			}

			// set the same points for both the transformed and untransformed profile
			if (state.isClosed)
			{
				int count = OriginalX.Length;
				Array.Copy((Array)OriginalX, (Array)TransformedX, count);
				Array.Copy((Array)OriginalY, (Array)TransformedY, count);
				Array.Copy((Array)OriginalX, (Array)GridX, count);
				Array.Copy((Array)OriginalY, (Array)GridY, count);
				int i;
				for (i = 0; i < count; i++)
				{
					// Grid values are original values times 64, so 1.5 becomes 96.
					GridX[i] = NMath.Round( GridX[i] * 64);
					GridY[i] = NMath.Round(GridY[i] * 64);
				}
			}
			this.ContourCount = outline.gsj;
			this.ContourEnds = outline.hsj;
		}

		/// <summary>
		/// Gets the untransformed point at the specified index.
		/// </summary>
		internal NPoint GetOriginalPoint(int index)
		{
			NPoint point;
            point.X = OriginalX[index];
            point.Y = OriginalY[index];
			return point;
		}

		/// <summary>
		/// Gets the transformed point at the specified index.
		/// </summary>
		internal NPoint GetTransformedPoint(int index)
		{
			NPoint point;
            point.X = TransformedX[index];
            point.Y = TransformedY[index];
			return point;
		}

		/// <summary>
		/// Gets the X coordinate of the specified untransformed point.
		/// </summary>
		internal double GetOriginalDistance(int index)
		{
			double x = OriginalX[index];
			double y = OriginalY[index];
			return Rounding.RoundTo64ths(x * this.Transform.SkewVector.jwj + y * this.Transform.SkewVector.kwj);
		}

		/// <summary>
		/// Gets the X coordinate of the specified untransformed point.
		/// </summary>
		internal double GetOriginalDistanceExact(int index)
		{
			double x = OriginalX[index];
			double y = OriginalY[index];
			return x * this.Transform.SkewVector.jwj + y * this.Transform.SkewVector.kwj;
		}

		/// <summary>
		/// Gets the X coordinate of the specified transformed point.
		/// </summary>
		internal double GetTransformedDistance(int index)
		{
			double x = TransformedX[index];
			double y = TransformedY[index];
			return Rounding.RoundTo64ths(x * this.Transform.SkewVector.jwj + y * this.Transform.SkewVector.kwj);
		}

		public double GetTransformedAdvance(int index)
		{
			double x = TransformedX[index];
			double y = TransformedY[index];
			return Rounding.RoundTo64ths(x * this.Transform.ScaleVector.jwj + y * this.Transform.ScaleVector.kwj);
		}

		/// <summary>
		/// Gets the X coordinate of the specified transformed point.
		/// </summary>
		internal double GetTransformedAdvanceExact(int index)
		{
			double x = TransformedX[index];
			double y = TransformedY[index];
			return x * this.Transform.ScaleVector.jwj + y * this.Transform.ScaleVector.kwj;
		}

		internal double GetGridAdvanceScaled(int index)
		{
			double x = GridX[index] * this.Transform.Metrics.SampleWidth;
			double y = GridY[index] * this.Transform.Metrics.SampleHeight;
			return x * this.Transform.ScaleVector.jwj + y * this.Transform.ScaleVector.kwj;
		}

		internal double GetGridAdvance(int index)
		{
			double x = GridX[index];
			double y = GridY[index];
			return x * this.Transform.ScaleVector.jwj + y * this.Transform.ScaleVector.kwj;
		}

		/// <summary>
		/// Sets the untransformed point at the specified index to the passed values.
		/// </summary>
		internal void SetPoint(int index, NPoint point,bool touch)
		{
			OriginalX[index] = point.X;
			OriginalY[index] = point.Y;
			if (touch)
				PointFlags[index] |= ChannelFlags.Value7;
		}

		/// <summary>
		/// Sets the untransformed point at the specified index along the offset vector.
		/// </summary>
		internal void SetAxisOffset(int index,double offset)
		{
			TextLayoutState state = this.Transform;
			// Only the axes the offset vector actually moves are written and flagged. Value4 marks
			// X as touched and Value5 marks Y.
			if (state.OffsetVector.jwj != 0)
			{
				double x = offset * ((double)state.OffsetVector.jwj);
				OriginalX[index] = Rounding.RoundTo64ths(x) ;
				PointFlags[index] =  PointFlags[index] | ChannelFlags.Value4;
			}
			if (state.OffsetVector.kwj != 0)
			{
				double y = offset * ((double)state.OffsetVector.kwj);
				OriginalY[index] = Rounding.RoundTo64ths(y);
				PointFlags[index] = PointFlags[index] | ChannelFlags.Value5;
			}
		}

		internal void ShiftAlongNormal(int index, double distance)
		{
			TextLayoutState state = this.Transform;
			double current = GetOriginalDistance(index);
			distance -= current;
			// The difference is divided by the dot product of the skew and offset vectors, so that
			// moving along the offset vector changes the projected distance by exactly the
			// requested amount. A zero product means the vectors are perpendicular and the
			// division gives an infinite result.
			distance /= (((double)this.Transform.SkewVector.jwj) * this.Transform.OffsetVector.jwj + ((double)this.Transform.SkewVector.kwj) * this.Transform.OffsetVector.kwj);
			if (state.OffsetVector.jwj != 0)
			{
				double x = Rounding.RoundTo64ths(distance * ((double)state.OffsetVector.jwj));
				OriginalX[index] += x;
				PointFlags[index] = PointFlags[index] | ChannelFlags.Value4;
			}
			if (state.OffsetVector.kwj != 0)
			{
				double y = Rounding.RoundTo64ths(distance * ((double)state.OffsetVector.kwj));
				OriginalY[index] += y;
				PointFlags[index] = PointFlags[index] | ChannelFlags.Value5;
			}
		}

        internal void OffsetAlongAxes(int index, double offset)
		{
			TextLayoutState state = this.Transform;
			if (state.OffsetVector.jwj != 0)
			{
				double x = Rounding.RoundTo64ths(offset * ((double)state.OffsetVector.jwj));
				OriginalX[index] += x;
				PointFlags[index] = PointFlags[index] | ChannelFlags.Value4;
			}
			if (state.OffsetVector.kwj != 0)
			{
				double y = Rounding.RoundTo64ths(offset * ((double)state.OffsetVector.kwj));
				OriginalY[index] += y;
				PointFlags[index] = PointFlags[index] | ChannelFlags.Value5;
			}
		}

		internal void OffsetByDistance(int index, double distance, bool touch)
		{
			TextLayoutState state = this.Transform;
			// Here the distance is multiplied by that dot product, where ShiftAlongNormal divides
			// by it.
			double normProjection = this.Transform.SkewVector.jwj * this.Transform.OffsetVector.jwj + this.Transform.SkewVector.kwj * this.Transform.OffsetVector.kwj;
			if (state.OffsetVector.jwj != 0)
			{
				double x = Rounding.RoundTo64ths(distance * ((double)state.OffsetVector.jwj) * normProjection);
				OriginalX[index] += x;
				if (touch)
				{
					PointFlags[index] = PointFlags[index] | ChannelFlags.Value4;
				}
			}
			if (state.OffsetVector.kwj != 0)
			{
				double y = Rounding.RoundTo64ths(distance * ((double)state.OffsetVector.kwj) * normProjection);
				OriginalY[index] += y;
				if (touch)
				{
					PointFlags[index] = PointFlags[index] | ChannelFlags.Value5;
				}
			}
		}

		internal void OffsetRange(int first, int last, double distance, bool touch)
		{
			TextLayoutState state = this.Transform;
			double normProjection = this.Transform.SkewVector.jwj * this.Transform.OffsetVector.jwj + this.Transform.SkewVector.kwj * this.Transform.OffsetVector.kwj;
			if (state.OffsetVector.jwj != 0)
			{
				double[] fc = OriginalX;
				double x = Rounding.RoundTo64ths(distance * ((double)state.OffsetVector.jwj) * normProjection);
				if (touch)
				{
					ChannelFlags[] tags = this.PointFlags;
					int i;
					for (i = first; i <= last; i++)
					{
						fc[i] += x;
						tags[i] = tags[i] | ChannelFlags.Value4;
					}
				}
				else
				{
					int i;
					for (i = first; i <= last; i++)
					{
						fc[i] += x;
					}
				}
			}
			if (state.OffsetVector.kwj != 0)
			{
				double[] fc = OriginalY;
				double y = Rounding.RoundTo64ths(distance * ((double)state.OffsetVector.kwj) * normProjection);
				if (touch)
				{
					ChannelFlags[] tags = this.PointFlags;
					int i;
					for (i = first; i <= last; i++)
					{
						fc[i] += y;
						tags[i] = tags[i] | ChannelFlags.Value5;
					}
					// The Y loop runs last, so returning here skips only the untouched Y loop
					// below.
					return;
				}
				

				int j;
				for (j = first; j <= last; j++)
				{
					fc[j] += y;
				}
			}
		}
		/// <summary>
		/// Gets the displacement of an untransformed point from its transformed position.
		/// </summary>
		internal double GetDisplacement(int index)
		{
			double original = GetOriginalDistance(index);
			double transformed = GetTransformedDistance(index);
			return original - transformed;
		}

		/// <summary>
		/// Shifts the transformed point at the specified index.
		/// </summary>
		internal void SetTransformedDisplacement(int index,double distance)
		{
			TextLayoutState state = this.Transform;
			double current = GetTransformedDistance(index);
			distance -= current;
			distance /= (((double)state.SkewVector.jwj) * state.OffsetVector.jwj + ((double)state.SkewVector.kwj) * state.OffsetVector.kwj );
			TransformedX[index] += distance * ((double)state.OffsetVector.jwj) ;
			TransformedY[index] += distance * ((double)state.OffsetVector.kwj) ;
		}

		/// <summary>
		/// Shifts the transformed point at the specified index in the direction of projection.
		/// </summary>
		internal void OffsetTransformed(int index,double distance)
		{
			TransformedX[index] += Rounding.RoundTo64ths(this.Transform.OffsetVector.jwj * distance);
			TransformedY[index] += Rounding.RoundTo64ths(this.Transform.OffsetVector.kwj * distance);
		}

		/// <summary>
		/// Copies the transformed point at the specified index to the untransformed point.
		/// </summary>
		internal void CommitTransformed(int index)
		{
			OriginalX[index] = TransformedX[index];
			OriginalY[index] = TransformedY[index];
		}

		/// <summary>
		/// Sets the transformed point at the specified index to the passed values.
		/// </summary>
		internal void SetTransformedPoint(int index,double x,double y)
		{
			TransformedX[index] = x;
			TransformedY[index] = y;
		}

		/// <summary>
		/// Sets the transformed point at the specified index to the passed values.
		/// </summary>
		internal void SetTransformedPoint(int index,NPoint point)
		{
			TransformedX[index] = point.X;
			TransformedY[index] = point.Y;
		}

		/// <summary>
		/// Sets the transformed point at the specified index along the offset vector.
		/// </summary>
		internal void SetTransformedScaled(int index,double distance)
		{
			TransformedX[index] = Rounding.RoundTo64ths(this.Transform.OffsetVector.jwj * distance);
			TransformedY[index] = Rounding.RoundTo64ths(this.Transform.OffsetVector.kwj * distance) ;
		}

		/// <summary>
		/// Some of the untouched points are interpolated using two already touched points in the contour.
		/// </summary>
		private void InterpolateContour( int start,int end,bool vertical,bool keepOutside)
		{
			int states = 0;
			CyclicIndex touchedCoordinateIterator = new CyclicIndex(start,end);
			CyclicIndex untouchedCoordinateIterator = new CyclicIndex(start,end);
			int ref1 = 0;
			int next;
			// A small state machine. State 0 looks for the first touched point, state 1 follows a
			// run of touched points, and state 2 follows untouched points until the next touched
			// point closes the gap. A wrap in state 0 means no touched point exists and nothing
			// moves.
			while ((next = touchedCoordinateIterator.Next())!= -1) 
			{
				bool isTouchedX;
				if (vertical)
				{	// Y coord
					isTouchedX =(PointFlags[next] & ChannelFlags.Value5) != 0;
				}
				else 
				{	//X coord
					isTouchedX =(PointFlags[next] & ChannelFlags.Value4) != 0;
				}
				switch (states)
				{
					case 0 :
						if (touchedCoordinateIterator.Wrapped)
						{
							return;
						}

						if (isTouchedX)
						{
							states = 1;
							ref1 = next;
						}
						break;
					case 1 :
						if (isTouchedX)
						{
							ref1 = next;
							// A wrap while touched points are still running means no untouched gap
							// is left to fill.
							if (touchedCoordinateIterator.Wrapped)
							{
								return;
							}
						}
						else
						{
							states = 2;
						}
						break;

					case 2 :
						if (isTouchedX)
						{
							InterpolateBetweenEdges(vertical,ref1,next,untouchedCoordinateIterator,keepOutside);
							states = 1;
							if (touchedCoordinateIterator.Wrapped)
							{
								return;
							}
							ref1 = next;
						}
						break;
				}
				if (touchedCoordinateIterator.Wrapped && states == 0)
				{
					return;
				}
			}
		}

		internal void InterpolateBetweenEdges(bool vertical,int first, int second, CyclicIndex iterator, bool keepOutside)
		{
			// Rewinds, then advances the shared iterator to the first reference, so the loop below
			// visits only the points between the two references. Both must lie in the iterator's
			// contour, or the wait never ends.
			iterator.Reset();
			do 
			{
			} 
			while (iterator.Next() != first);

			double value1, value2, grid1, grid2, position1, position2, position, gridPosition, result;

			if (vertical) 
			{	// Y direction
				value1 = OriginalY[first];
				value2 = OriginalY[second];
				grid1 = GridY[first];
				grid2 = GridY[second];

				position1 = TransformedY[first];
				position2 = TransformedY[second];
			} 
			else 
			{	// X direction
				value1 = OriginalX[first];
				value2 = OriginalX[second];
				grid1 = GridX[first];
				grid2 = GridX[second];

				position1 = TransformedX[first];
				position2 = TransformedX[second];
			}

			double slope, delta1, delta2, scale;
			int next;
			// The references are ordered by grid position so that the slope denominator is
			// positive and the outside tests compare against the lower and upper reference.
			if (grid1 > grid2) 
			{

				double hold;
				hold = value1;
				value1 = value2;
				value2 = hold;

				hold = grid1;
				grid1 = grid2;
				grid2 = hold;

				hold = position1;
				position1 = position2;
				position2 = hold;
			}

			delta1 = value1 - position1;
			delta2 = value2 - position2;
			// Scale is 2 to the 22nd. The slope is kept as a rounded fixed-point ratio so
			// interpolation matches integer-style arithmetic.
			scale = 4194304.0;

			// Equal grid positions give a zero denominator. The slope then becomes infinite or
			// NaN, and only the in-between branch uses it.
			slope = Rounding.RoundToWhole((value2 - value1) * scale / (grid2 - grid1));

			while ((next = iterator.Next())!= second) 
			{
				if (vertical) 
				{
					position = TransformedY[next];
					gridPosition = GridY[next];
				} 
				else 
				{
					position = TransformedX[next];
					gridPosition = GridX[next];
				}

				// Points outside the reference span move by the shift of the nearer reference.
				// When keepOutside is set they stay where they are.
				if (position <= position1) 
				{
					if (keepOutside)
					{
						continue;
					}
					result = position + delta1;
				} 
				else if (position >= position2) 
				{
					if (keepOutside)
					{
						continue;
					}
					result = position + delta2;
				} 
				else 
				{
					// Points inside the span are mapped linearly by grid position. Grid 10 to 30
					// mapped onto values 100 to 140 puts grid 20 at 120.
					result = value1 + ((gridPosition - grid1) * slope) / scale;
				}

				if (vertical) 
				{
					OriginalY[next] = Rounding.RoundTo64ths(result);
				} 
				else 
				{
					OriginalX[next] = Rounding.RoundTo64ths(result);
				}
			}
		}
		
		
		/// <summary>
		/// Interpolates the non touched points in the profile given two already touched points.
		/// </summary>
		internal void ApplyHintingToContours(bool vertical,bool keepOutside)
		{
			int count = this.ContourCount;
			int start = 0;
			int end1 = 0;
			int ref1;
			for (ref1 = 0; ref1 < count; ref1++) 
			{
				// Contours are stored back to back, so each one starts just after the end of the
				// previous.
				end1 = ContourEnds[ref1];
				InterpolateContour(start,end1,vertical,keepOutside);
				start = end1+1;
			}                                     
		}
		
		internal void ShiftUntouchedPoint(int contour,int index)
		{

			int first;
			int last;

			if (contour == 0) 
			{
				first = 0;
				last = ContourEnds[contour];
			} 
			else 
			{
				first = ContourEnds[contour-1]+1;
				last = ContourEnds[contour];
			}
			double displacement = GetDisplacement(index);

			// An index outside the contour shifts the whole contour. Otherwise every point but the
			// index itself is shifted by its displacement.
			if (index < first || index > last) 
			{
				OffsetRange(first,last, displacement,true);
				return;
			} 
			
			OffsetRange(first,index-1, displacement,true);
			OffsetRange(index+1,last, displacement,true);
		}

		/// <summary>
		/// Shifts all untransformed points except the one at the passed index by the
		/// displacement of that point in the passed profile.
		/// </summary>
		internal void OffsetFromOther(GlyphOutline2 other, int index, bool includeLast) 
		{
			// determine how much to shift the points
			double displacement = other.GetDisplacement(index);

			int end1;
			end1 = OriginalX.Length;

			// Unless includeLast is set, the four trailing underline points are left out of the
			// shift.
			if (includeLast == false) 
			{
				end1 -= 4;
			}

			if (index > end1) 
			{
				index = end1;
			}

			// When the index is the first point, first - 1 gives an empty range and the loop does
			// not run.
			OffsetRange(0,index - 1,displacement,false);
			OffsetRange(index + 1,end1 - 1, displacement, false);
		}

		/// <summary>
		/// Clones the current profile.
		/// </summary>
		public GlyphOutline2 Clone()
		{
			GlyphOutline2 clone = new GlyphOutline2();
			// A profile without flags clones to an empty one. GridX, GridY and Transform are not
			// copied.
			if (this.PointFlags != null)
			{
				clone.OriginalX = (double[])this.OriginalX.Clone();
				clone.OriginalY = (double[])this.OriginalY.Clone();
				clone.TransformedX = (double[])this.TransformedX.Clone();
				clone.TransformedY = (double[])this.TransformedY.Clone();
				clone.ContourCount = this.ContourCount;
				clone.ContourEnds = (ushort[])this.ContourEnds.Clone();
				clone.PointFlags = (ChannelFlags[])this.PointFlags.Clone();
			}
			return clone;
		}
	}

	internal class IndexBuffer
	{
		public int Count;
		public int[] Items;
		public IndexBuffer(int capacity)
		{
			this.Count = 0;
			this.Items = new int[capacity];
		}

		public void ResetWithCapacity(int capacity)
		{
			if (this.Items.Length < capacity)
			{
				this.Items = new int[capacity];
			}
			Count = 0;
		}
	}

	internal class BitmapCanvas
	{
		private GlyphBitmap bitmap;
		private byte[] bits;

		public BitmapCanvas()
		{
		}

		public void Attach(GlyphBitmap target)
		{
			this.bitmap = target;
			this.bits = target.mcg;
		}

		public void FillSpan(int row,byte value,int start,int end)
		{
			// inverse Y
			row = bitmap.kcg - row - 1;
			// The fill covers [start, end) within one stored row, and there is no bounds check.
			int ref1 = row * bitmap.jcg + start;
			byte[] bits = this.bits;
			for (; start < end; start++)
			{
				bits[ref1] = value;
				ref1++;
			}
		}

		/// <summary>
		/// Determines whether the specified pixel is set.
		/// </summary>
		/// <param name="x">X pixel.</param>
		/// <param name="y">Y pixel.</param>
		/// <returns></returns>
		public bool IsInk(int x,int y)
		{
			// inverse Y
			y = bitmap.kcg - y - 1;
			// The test comes after the flip, so y is checked in stored-row terms.
			if ( x < 0 || x >= bitmap.jcg || y < 0 || y >= bitmap.kcg)
			{
				// cells outside the bitmap are always treated as set
				return true;
			}
			return bits [ y * bitmap.jcg + x ] > 0;
		}

		public void Detach()
		{
			this.bitmap = null;
		}
	}

	internal class GlyphRasterizer
	{
		internal bool UseFontHinting;

		internal ChoiceKind RenderOptions;

		internal double FontSize;


		/* The bitmap we're rendering into */
		internal GlyphBitmap Target;

		private BitmapCanvas canvas;

		private CoverageBuffer coverage;

		/* Scan converters */
		private Nevron.Nov.DataStructures.NList<SweepEvent> crossingList;
		private Nevron.Nov.DataStructures.NList<GlyphEdge> leftEdges;
		private Nevron.Nov.DataStructures.NList<GlyphEdge> rightEdges;
		private EdgeBuffer leftSamples;
		private EdgeBuffer rightSamples;

		private int subsampleCount;
		private int verticalScale;
		private int horizontalScale;
		private Nevron.Nov.Graphics.ENFontRasterizationMode mode;
		private CurveSubdivider subdivider;
		private PathDrawerAdapter pathAdapter;
		

		public GlyphRasterizer(Nevron.Nov.Graphics.ENFontRasterizationMode rasterizationMode)
		{
			

			this.leftEdges = new Nevron.Nov.DataStructures.NList<GlyphEdge>(20);
			this.rightEdges = new Nevron.Nov.DataStructures.NList<GlyphEdge>(20);
			this.leftSamples = new EdgeBuffer();
			this.rightSamples = new EdgeBuffer();
			this.canvas = new BitmapCanvas();
			this.crossingList = new Nevron.Nov.DataStructures.NList<SweepEvent>(20);
			this.coverage = new CoverageBuffer();
			this.subdivider = new CurveSubdivider(4, 4);
			this.pathAdapter = new PathDrawerAdapter(subdivider);
			
		}

		/// <summary>
		/// Rasterizes the passed outline into the passed bitmap.
		/// </summary>
		public void Rasterize(double fontSize, GlyphOutline outline, GlyphBitmap bitmap, RasterizationSettings settings)
		{
			this.Target = bitmap;
			// An empty bitmap has nothing to fill. It returns before the canvas attaches, so the
			// bounds stay unchanged.
			if (this.Target.jcg <= 0 || this.Target.kcg <= 0)
			{
				return;
			}
			try
			{
				try
				{
					this.UseFontHinting = settings.IsEnabled;
					this.RenderOptions = settings.Options;
					this.FontSize = fontSize;
					// The scale settings are recomputed only when the mode changes, so a reused
					// rasterizer keeps the values of its last mode.
					if (mode != settings.Mode)
					{
						mode = settings.Mode;
						switch (this.mode)
						{
							case Nevron.Nov.Graphics.ENFontRasterizationMode.Aliased:
								subsampleCount = 1;
								horizontalScale = 1;
								verticalScale = 1;
								break;
							case Nevron.Nov.Graphics.ENFontRasterizationMode.Antialiased:
							case Nevron.Nov.Graphics.ENFontRasterizationMode.AntialiasedGridFit:
							case Nevron.Nov.Graphics.ENFontRasterizationMode.SubPixel:
							case Nevron.Nov.Graphics.ENFontRasterizationMode.SubPixelGridFit:
								// Antialiased and sub-pixel modes sample 16 by 16 lines per pixel.
								// Aliased mode samples once per pixel.
								subsampleCount = 16;
								horizontalScale = 16;
								verticalScale = 16;
								break;
							default:
								throw new Exception("New ENGlyphRasterizationMode?");
						}
					}
					this.canvas.Attach(bitmap);
					this.coverage.SetBitmap(bitmap);

					outline.asj(subdivider);
					this.BuildCrossings(this.subdivider.output);
					Rasterizer rasterizer = this.CreateRasterizer(true);
					this.ScanConvert(rasterizer, true);

					
					rasterizer.Begin(this);

					// Only aliased output with hinting gets a second pass. It rebuilds the
					// crossings and sweeps across the other axis using a ScanlineRasterizer.
					if (this.UseFontHinting && mode == Nevron.Nov.Graphics.ENFontRasterizationMode.Aliased )
					{
						outline.asj(pathAdapter);
						this.BuildCrossings(this.subdivider.output);
						rasterizer = this.CreateRasterizer(false);
						this.ScanConvert(rasterizer, false);
						rasterizer.Begin(this);
					}

					// The inked bounds are found after all passes. An empty bitmap gives min at
					// the far edge and max at zero, so min is greater than max.
					bitmap.gcg = this.FindMinX(0);
					bitmap.hcg = this.FindMaxX(0);
					bitmap.ecg = this.FindMinY(0);
					bitmap.fcg = this.FindMaxY(0);
				}
				finally
				{
					this.canvas.Detach();
					this.coverage.Release();
				}
			}
			catch (Exception ex)
			{
				NTrace.WriteException("Glyph Profile rasterization failed.", ex);
			}
		}

		/**
		 * convert line segments to crossings and sort the crossings on increasing Y.
		 * We do this by storing enough information at each end of the line segment
		 * to regenerate the line later on.
		 */
		private void BuildCrossings(PolylineSet polylines)
		{
			int count = polylines.TotalPolylineCount;

			// Each edge adds at most one start and one end crossing, so the capacity is twice the
			// edge count.
			this.crossingList.EnsureCapacity(count * 2);
			this.leftEdges.EnsureCapacity(count);
			this.rightEdges.EnsureCapacity(count);
			this.crossingList.ItemCount = 0;
			this.leftEdges.ItemCount = 0;
			this.rightEdges.ItemCount = 0;

			// Scales the points into subsample units, so that one unit of the sweep equals one
			// subsample line.
			polylines.TransformAll(this.horizontalScale, this.verticalScale);

			PolylineList list = polylines.firstList;
			Nevron.Nov.DataStructures.NList<SweepEvent> eventList = this.crossingList;
			SweepEvent[] events = eventList.Storage;

			while (list != null)
			{
				// for a contour
				for (GlyphEdge edge = list.firstPolyline; edge != null; edge = edge.Next)
				{

					edge.Reset();
					// An edge whose top is already above zero is active from the first sample
					// line, so it goes straight into its list instead of getting a start crossing.
					if (edge.TopY < 0)
					{
						this.AddEdge(edge);
					}
					else
					{
						events[eventList.ItemCount++] = new SweepEvent(edge.TopY, true, edge);
					}
					events[eventList.ItemCount++] = new SweepEvent(edge.BottomY, false, edge);
				} /* for edge list */
				list = list.nextList;
			} /* for contour */
			// Sorting relies on SweepEvent.CompareTo, which orders by coordinate and places starts
			// before ends at equal coordinates.
			this.crossingList.Sort();
		}

		/// <summary>
		/// Adds the edge to the list of its direction.
		/// </summary>
		private void AddEdge(GlyphEdge edge)
		{
			if (edge.Direction == VisibilityKind.dgk)
			{
				this.leftEdges.Storage[this.leftEdges.ItemCount++] = edge;
			}
			else
			{
				this.rightEdges.Storage[this.rightEdges.ItemCount++] = edge;
			}
		}

		/// <summary>
		/// rendering using the scan converter.
		/// </summary>
		private void ScanConvert(Rasterizer rasterizer, bool horizontal)
		{
			int crossingIndex = 0;
			int numCrossings = this.crossingList.ItemCount;
			if (numCrossings == 0)
			{
				return;
			}
			SweepEvent[] crossings = this.crossingList.Storage;
			SweepEvent crossing = crossings[crossingIndex++];

			EdgeBuffer set1 = this.leftSamples;
			EdgeBuffer set2 = this.rightSamples;
			Nevron.Nov.DataStructures.NList<GlyphEdge> left = this.leftEdges;
			Nevron.Nov.DataStructures.NList<GlyphEdge> right = this.rightEdges;
			GlyphEdge[] leftData = left.Storage;
			GlyphEdge[] rightData = right.Storage;

			if (set1.items.Length < numCrossings)
			{
				set1.items = new Sample[numCrossings];

				set2.items = new Sample[numCrossings];
			}

			Sample[] set1Data = set1.items;
			Sample[] set2Data = set2.items;

			set1.Count = 0;
			set2.Count = 0;

			int subRow = 0;
			/////////////////////////////////////////////////////////////////////
			//
			// Set current and end outer loop variables for the Y traversal.
			//
			double currZ;
			if (horizontal)
			{
				currZ = this.verticalScale * this.Target.kcg;
			}
			else
			{
				currZ = this.horizontalScale * this.Target.jcg;
			}
			// start at 0.5 for typical filling 
			double endZ = 0.5;
			// Sweeps sample lines at half-integer offsets (0.5, 1.5, ...) so each sample is taken
			// at the centre of a subsample row, and stops at bitmap height (or width) times the
			// scale. With a scale of 16 and a 10 pixel bitmap, 160 lines are sampled.
			while (endZ < currZ)            // for each scan line
			{
				// add the edges that start and remove the edges that end at the passed crossings
				while (crossing.Coordinate <= endZ)
				{
					if (crossing.IsStart)
					{
						if (crossing.Edge.Direction == VisibilityKind.dgk)
						{
							leftData[left.ItemCount++] = crossing.Edge;
						}
						else
						{
							rightData[right.ItemCount++] = crossing.Edge;
						}
					}
					else
					{
						if (crossing.Edge.Direction == VisibilityKind.dgk)
						{
							left.Remove(crossing.Edge);
						}
						else
						{
							right.Remove(crossing.Edge);
						}
					}

					// Once the last crossing is used up, the row collected so far is flushed. No
					// later line can hold an active edge, so the sweep stops here.
					if (crossingIndex == numCrossings)
					{
						// Dividing the sample line by subsampleCount gives the pixel row being
						// closed.
						rasterizer.ProcessRow((int)(endZ / this.subsampleCount));
						return;
					}

					crossing = crossings[crossingIndex++];
				}

				int side;
				for (side = 0; side < 2; side++)
				{
					int edgeCount;
					GlyphEdge[] edgeDatas;
					EdgeBuffer set;

					if (side == 0)
					{
						edgeCount = left.ItemCount;
						edgeDatas = leftData;
						set = set1;
					}
					else
					{
						edgeCount = right.ItemCount;
						edgeDatas = rightData;
						set = set2;
					}



					int k;
					for (k = 0; k < edgeCount; k++)
					{
						GlyphEdge edgeData = edgeDatas[k];
						//
						// go down list until we're past the current scanline
						//
						if (endZ > edgeData.EndY)
						{
							// go to next edge
							while (endZ > edgeData.EndY)
							{
								edgeData.Advance();
							}
						}

						double x;
						// A horizontal segment has no single crossing, so its smaller X is used
						// and the divide by zero is avoided.
						if (edgeData.DeltaY == 0)
						{
							if (edgeData.StartX < edgeData.EndX)
							{
								x = edgeData.StartX;
							}
							else
							{
								x = edgeData.EndX;
							}
						}
						else
						{
							// Linear interpolation along the segment. A segment from (0,0) to
							// (8,4) gives x = 4 at z = 2.
							x = (endZ - edgeData.StartY) * edgeData.DeltaX / edgeData.DeltaY + edgeData.StartX;
						}

						Sample edgeTuple;
						edgeTuple.Time = x;
						edgeTuple.Reading = edgeData;
						set.items[set.Count++] = edgeTuple;
					}
				}

				// Left and right samples are paired by index. Unequal counts mean the edges no
				// longer pair up, and the rest of the glyph is not filled.
				if (set1.Count != set2.Count)
				{
					return;
				}


				if (set1.Count > 1)
				{
					set1.SortByX();
				}


				if (set2.Count > 1)
				{
					set2.SortByX();
				}



				int sampleCount = set1.Count;
				int i = 0;
				for (; i < sampleCount; i++)
				{
					Sample currentLeftSide = set1Data[i];
					Sample currentRightSide = set2Data[i];
					// Each pair is ordered so that the left sample is never to the right of its
					// partner, whatever the edge direction.
					if (currentLeftSide.Time > currentRightSide.Time)
					{
						Sample swap = currentLeftSide;
						currentLeftSide = currentRightSide;
						currentRightSide = swap;
					}
					rasterizer.ProcessSegment(this, subRow, endZ, currentLeftSide, currentRightSide);
				}


				// After subsampleCount sample lines one pixel row is complete. With 16 subsamples,
				// line 15.5 closes pixel row 0, because 15.5 / 16 truncates to 0.
				subRow++;
				if (subRow == this.subsampleCount)
				{
					rasterizer.ProcessRow((int)(endZ / this.subsampleCount));
					subRow = 0;
				}

				set1.Count = 0;
				set2.Count = 0;

				endZ += 1;
			}// for End.Z.p
		}

		/**
		 * create scan converters.
		 */
		private Rasterizer CreateRasterizer(bool firstPass)
		{
			switch (this.mode)
			{
				case Nevron.Nov.Graphics.ENFontRasterizationMode.Aliased:
					if (firstPass)
					{
						return new HintedSpanRasterizer(this.Target.jcg, this.canvas);
					}
					else
					{
						return new ScanlineRasterizer(this.Target.kcg, this.canvas);
					}

				case Nevron.Nov.Graphics.ENFontRasterizationMode.Antialiased:
				case Nevron.Nov.Graphics.ENFontRasterizationMode.AntialiasedGridFit:
				case Nevron.Nov.Graphics.ENFontRasterizationMode.SubPixel:
				case Nevron.Nov.Graphics.ENFontRasterizationMode.SubPixelGridFit:
					// Below size 20 the coverage sink is used, with 48 horizontal samples for
					// sub-pixel modes and 16 otherwise. Larger sizes use plain spans.
					if (FontSize < 20)
					{
						double subSamples = (this.mode &
							(Nevron.Nov.Graphics.ENFontRasterizationMode.SubPixel |
								Nevron.Nov.Graphics.ENFontRasterizationMode.SubPixelGridFit)) != 0 ? 48 : 16;
						return new SubPixelSink(Target.jcg, subSamples, this.canvas);
					}
					else
					{
						return new SpanEmitter(this.Target.jcg, this.canvas);
					}
				default:
					throw new Exception("New ENGlyphRasterizationMode?");
			}
		}

		/**
		 * Bounding box determinations.  Finds the first column that holds a value
		 * above the passed threshold; we search right.
		 */
		private int FindMinX(int threshold)
		{
			GlyphBitmap bitmap = this.Target;
			int height = bitmap.kcg;
			int width = bitmap.jcg;
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					if (bitmap.ibg(x, y) > threshold)
					{
						return (x);
					}
				}
			}

			// When nothing is inked the result is the far column. FindMaxX gives zero, so the
			// bounds end up inverted.
			return width - 1;             // last column of bitmap
		}

		/**
		 * get the right boundary; we search left.
		 */
		private int FindMaxX(int threshold)
		{
			GlyphBitmap bitmap = this.Target;
			int height = bitmap.kcg;
			int width = bitmap.jcg;
			int x;
			for (x = width - 1; x >= 0; x--)
			{
				for (int y = 0; y < height; y++)
				{
					if (bitmap.ibg(x, y) > threshold)
					{
						return (x);
					}
				}
			}
			return 0;
		}

		/**
		 * get the first row boundary; we search down.
		 */
		private int FindMinY(int threshold)
		{
			GlyphBitmap bitmap = this.Target;
			int height = bitmap.kcg;
			int width = bitmap.jcg;
			int y;
			for (y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (bitmap.ibg(x, y) > threshold)
					{
						return (y);
					}
				}
			}
			return bitmap.kcg - 1;
		}

		/**
		 * get the last row boundary; we search up.
		 */
		private int FindMaxY(int threshold)
		{
			GlyphBitmap bitmap = this.Target;
			int height = bitmap.kcg;
			int width = bitmap.jcg;
			int y;
			for (y = height - 1; y >= 0; y--)
			{
				for (int x = 0; x < width; x++)
				{
					if (bitmap.ibg(x, y) > threshold)
					{
						return (y);
					}
				}
			}
			return 0;
		}
	}

	/*
	 * Crossing of an edge with the sweep line, sorted by coordinate.
	 */
	internal struct SweepEvent: IComparable
	{
		internal double Coordinate;
		internal bool IsStart;
		internal GlyphEdge Edge;

		public SweepEvent(double coordinate, bool isStart, GlyphEdge edge)
		{
			this.Coordinate = coordinate;
			this.IsStart = isStart;
			this.Edge = edge;
		}

		public int CompareTo(Object obj)
		{
			SweepEvent other = (SweepEvent)obj;
			if (this.Coordinate > other.Coordinate)
			{
				return 1;
			}
			if (this.Coordinate < other.Coordinate)
			{
				return -1;
			}

			// At equal coordinates a start sorts before an end, so an edge that touches a line
			// where another ends is never missing from the active lists.
			if (this.IsStart == other.IsStart)
			{
				return 0;
			}

			if (this.IsStart == true && other.IsStart == false)
			{
				return -1;
			}
			return 1;
		}
	}


	/*
	 * Class for storing line segments we've profiled.  The implementation is
	 * a linked list which reallocs its backing array if needed.
	 */
	internal class GlyphEdge
	{
		internal VisibilityKind Direction; /* The direction of the edge */
		internal PolylineList Contour; /* The profile we're in */
		internal int PointCount;  /* number of points in the line */
		internal int Capacity; /* usable length of the point arrays */
		internal double[] XValues; /* X values in line */
		internal double[] YValues; /* Y values in line */
		internal int CurrentIndex; /* index we're sitting at, reasonable for both up and down */
		internal double StartX;
		internal double StartY;
		internal double EndX;
		internal double EndY;
		internal double DeltaX;
		internal double DeltaY;
		internal double TopY;
		internal double BottomY;
		internal GlyphEdge Next;  /* the next guy along in the list */

		public GlyphEdge(VisibilityKind direction)
		{
			this.Direction = direction;
			this.Capacity = 18;
			this.XValues = new double[20];
			this.YValues = new double[20];
		}


		/**
		 * grows the point arrays, keeping the current points.
		 */
		public void Grow()
		{
			// Doubles the storage while keeping two spare slots beyond Capacity. Capacity 18 with
			// length 20 becomes length 40 with Capacity 38.
			int newLength = (int)((this.Capacity + 2) * 2);
			this.Capacity = (int)newLength - 2;
			double[] xValues = new double[newLength];
			double[] yValues = new double[newLength];


			Nevron.Nov.DataStructures.NArrayHelpers<double>.Copy(XValues, xValues, PointCount);
			Nevron.Nov.DataStructures.NArrayHelpers<double>.Copy(YValues, yValues, PointCount);

			XValues = xValues;
			YValues = yValues;
		}

		/**
		 * sets up the start and end values and resets the iteration.
		 */
		public void Reset()
		{
			// setup with the appropriate start's and end's
			if (Direction == VisibilityKind.dgk)
			{
				this.TopY = this.YValues[0];
				this.BottomY = this.YValues[PointCount - 1];

				// This direction walks points upward, so Advance pre-increments from -1 to segment
				// 0. The other direction starts at PointCount and pre-decrements.
				this.CurrentIndex = -1; // we use-- before editing
			}
			else
			{
				this.CurrentIndex = this.PointCount; // we ++ before editing
				this.TopY = this.YValues[PointCount - 1];
				this.BottomY = this.YValues[0];
			}

			// Setting EndY to -1 makes the first sample line always greater than it, which forces
			// an Advance before the first use.
			this.StartY = -1;
			EndY = -1;
		}

		/**
		 * scale the profile by the values given.
		 */
		public void Scale(double scaleX,double scaleY)
		{
			int count = this.PointCount;
			double[] xValues = this.XValues;
			double[] yValues = this.YValues;
			for (int i = 0; i < count; i++)
			{
				xValues[i] *= scaleX;
				yValues[i] *= scaleY;
			}
		}

		/**
		 * check if this Z value is close to the end of any line segment.
		 */
		public bool IsNearBoundary( double value, double tolerance)
		{
			// Reports a value within tolerance past the top or before the bottom. A value outside
			// the span also counts as near.
			if (value - TopY < tolerance)
			{
				return true;
			}
			if (BottomY - value < tolerance)
			{
				return true;
			}
			return false;
		}

		/**
		 * moves to the next segment of the line and updates its start, end and deltas.
		 */
		internal void Advance()
		{
			if (Direction == VisibilityKind.dgk)
			{
				CurrentIndex++;
				this.StartX = this.XValues[CurrentIndex];
				this.StartY = this.YValues[CurrentIndex];

				this.EndX = this.XValues[CurrentIndex + 1];
				this.EndY = this.YValues[CurrentIndex + 1];
			}
			else
			{
				this.CurrentIndex--;
				// Walking backward, the segment runs from CurrentIndex down to CurrentIndex - 1,
				// so Start keeps the higher index.
				this.EndX = this.XValues[CurrentIndex - 1];
				this.EndY = this.YValues[CurrentIndex - 1];
				this.StartX = this.XValues[CurrentIndex];
				this.StartY = this.YValues[CurrentIndex];
			}

			this.DeltaX = this.EndX - this.StartX;
			this.DeltaY = this.EndY - this.StartY;
		}
	}
}
