/*
 * Flattens glyph outlines into y-monotone polylines and holds a TrueType font scaled to one size
 * and DPI. CurveSubdivider takes path callbacks in order: BeginPath, then AddPoint and
 * SubdivideCurve, then EndPath. It splits each quadratic curve until a piece spans less than one
 * pixel on one axis, and joins consecutive chords into an edge while their y direction holds. A
 * change of direction moves the edge into a PolylineList, EndPath adds that list to the
 * PolylineSet output, and PolylineEnumerator reads the set back list by list. ScaledFont reads
 * metrics once at construction and runs the font pre-program lazily, once, into a cached layout
 * state. It caches each glyph outline under a lock on the font, and InterpretGlyph hints each
 * glyph on a clone of that cached state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Nevron.Nov.DataStructures;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// BeginPath must come first, because it sets the output set and resets the mode. The current
	/// list is cleared only by EndPath, so each path becomes one PolylineList in output.
	/// </summary>
	internal class CurveSubdivider : PathDrawerBase<double>
	{
		/// <summary>
		/// Sets the direction of the edge being built. While it is None, the next segment that is
		/// not horizontal starts a new edge.
		/// </summary>
		private SelectionMode mode;
		private GlyphEdge currentEdge;
		private PolylineList currentList;
		/// <summary>
		/// One pixel in input units. For a resolution of 64 this is 1/64 = 0.015625, the flatness
		/// limit used by SubdivideCurve.
		/// </summary>
		private double toleranceX;
		private double toleranceY;
		private int resolutionX;
		private int resolutionY;
		/// <summary>
		/// These two arrays form the explicit stack of control points in SubdivideCurve. Each
		/// pending curve piece takes three entries, and the arrays are reused across calls, not
		/// cleared.
		/// </summary>
		private double[] stackX;
		private double[] stackY;
		/// <summary>
		/// BeginPath replaces this with a new set, so a set the caller already holds keeps its
		/// contents.
		/// </summary>
		internal PolylineSet output;
		public CurveSubdivider(int resolutionX, int resolutionY)
		{
			this.toleranceX = 1d / (double)resolutionX;
			this.toleranceY = 1d / (double)resolutionY;
			this.resolutionX = resolutionX;
			this.resolutionY = resolutionY;
			this.stackX = new double[2000];
			this.stackY = new double[2000];
		}
		public override void BeginPath()
		{
			this.mode = SelectionMode.None;
			this.currentEdge = null;
			this.output = new PolylineSet();
		}
		/// <summary>
		/// A segment with y1 == y2 is dropped whole, since it has no y direction to assign to an
		/// edge.
		/// </summary>
		public override void AddPoint(double x1, double y1, double x2, double y2)
		{
			if (y1 != y2)
			{
				bool ascending = y2 > y1;
				// A change of direction flushes the open edge and starts one of the opposite kind,
				// so every edge stays monotone in y. For example, (0,0)->(1,2) ascends; a
				// following (1,2)->(2,1) descends, so the first edge is flushed and a new
				// descending edge begins at (1,2).
				switch (this.mode)
				{
				case SelectionMode.None:
					if (ascending)
					{
						this.StartEdge(true);
					}
					else
					{
						this.StartEdge(false);
					}
					break;
				case SelectionMode.Ascending:
					if (!ascending)
					{
						this.FlushEdge();
						this.StartEdge(false);
					}
					break;
				case SelectionMode.Descending:
					if (ascending)
					{
						this.FlushEdge();
						this.StartEdge(true);
					}
					break;
				}
				GlyphEdge edge = this.currentEdge;
				int count = edge.PointCount;
				if (count > edge.Capacity)
				{
					edge.Grow();
				}
				double[] xValues = edge.XValues;
				double[] yValues = edge.YValues;
				// The start point is stored only when it differs from the last stored point.
				// Connected segments A->B and B->C therefore give A,B,C, not A,B,B,C, while a gap
				// in the path still records both ends.
				if (count > 0)
				{
					double lastX = xValues[count - 1];
					double lastY = yValues[count - 1];
					if (lastX != x1 || lastY != y1)
					{
						xValues[count] = x1;
						yValues[count++] = y1;
					}
				}
				else
				{
					xValues[count] = x1;
					yValues[count++] = y1;
				}
				xValues[count] = x2;
				yValues[count++] = y2;
				edge.PointCount = count;
			}
		}
		/// <summary>
		/// Flattens a quadratic Bezier with control point (x1,y1). It uses an explicit stack, not
		/// recursion, and the three points are pushed in order p0,p1,p2, so each pop reads p2
		/// first.
		/// </summary>
		public override void SubdivideCurve(double x0, double y0, double x1, double y1, double x2, double y2)
		{
			int top = 0;
			double[] xs = this.stackX;
			double[] ys = this.stackY;
			double tolX = this.toleranceX;
			double tolY = this.toleranceY;
			xs[top] = x0;
			ys[top] = y0;
			top++;
			xs[top] = x1;
			ys[top] = y1;
			top++;
			xs[top] = x2;
			ys[top] = y2;
			top++;
			while (top > 0)
			{
				top--;
				x2 = xs[top];
				y2 = ys[top];
				top--;
				x1 = xs[top];
				y1 = ys[top];
				top--;
				x0 = xs[top];
				y0 = ys[top];
				// A piece counts as flat when the span of its three points is under one pixel in x
				// or in y. The curve lies within the hull of its points, so one short axis is
				// enough: a curve narrower than a pixel in either direction cannot cover more than
				// one pixel column or row.
				bool flat;
				// The two branches together give the full x-extent of all three points. For
				// example, x0=0, x1=0.5, x2=0.01 takes the second branch: max(0.01,0.5) -
				// min(0,0.5) = 0.5. With a limit of 1/64 that is not flat, so y is checked next.
				if (x2 <= x0)
				{
					flat = Math.Max(x0, x1) - Math.Min(x2, x1) < tolX;
				}
				else
				{
					flat = Math.Max(x2, x1) - Math.Min(x0, x1) < tolX;
				}
				if (!flat)
				{
					if (y2 <= y0)
					{
						flat = Math.Max(y0, y1) - Math.Min(y2, y1) < tolY;
					}
					else
					{
						flat = Math.Max(y2, y1) - Math.Min(y0, y1) < tolY;
					}
				}
				if (!flat)
				{
					// Splits at t = 0.5 by de Casteljau's method. The left half is (p0, left, mid)
					// and the right half is (mid, right, p2). For x values 0, 1, 2 this gives left
					// 0.5, right 1.5 and mid 1.
					double leftX = (x0 + x1) * 0.5;
					double leftY = (y0 + y1) * 0.5;
					double rightX = (x1 + x2) * 0.5;
					double rightY = (y1 + y2) * 0.5;
					double midX = (leftX + rightX) * 0.5;
					double midY = (leftY + rightY) * 0.5;
					// The right half is pushed before the left half, so the left half is popped
					// first and the chords come out in curve order, from p0 to p2.
					xs[top] = midX;
					ys[top] = midY;
					top++;
					xs[top] = rightX;
					ys[top] = rightY;
					top++;
					xs[top] = x2;
					ys[top] = y2;
					top++;
					xs[top] = x0;
					ys[top] = y0;
					top++;
					xs[top] = leftX;
					ys[top] = leftY;
					top++;
					xs[top] = midX;
					ys[top] = midY;
					top++;
					continue;
				}
				// A flat piece becomes its chord p0->p2 and its control point is dropped. The
				// chord goes through the same direction switch and shared-vertex logic as
				// AddPoint, and horizontal chords are skipped.
				if (y0 != y2)
				{
					bool ascending = y2 > y0;
					switch (this.mode)
					{
					case SelectionMode.None:
						if (ascending)
						{
							this.StartEdge(true);
						}
						else
						{
							this.StartEdge(false);
						}
						break;
					case SelectionMode.Ascending:
						if (!ascending)
						{
							this.FlushEdge();
							this.StartEdge(false);
						}
						break;
					case SelectionMode.Descending:
						if (ascending)
						{
							this.FlushEdge();
							this.StartEdge(true);
						}
						break;
					}
					GlyphEdge edge = this.currentEdge;
					int count = edge.PointCount;
					if (count > edge.Capacity)
					{
						edge.Grow();
					}
					double[] xValues = edge.XValues;
					double[] yValues = edge.YValues;
					if (count > 0)
					{
						double lastX = xValues[count - 1];
						double lastY = yValues[count - 1];
						if (lastX != x0 || lastY != y0)
						{
							xValues[count] = x0;
							yValues[count++] = y0;
						}
					}
					else
					{
						xValues[count] = x0;
						yValues[count++] = y0;
					}
					xValues[count] = x2;
					yValues[count++] = y2;
					edge.PointCount = count;
				}
			}
		}
		public override void AddCurve(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			this.AddCubicCurve(x0, y0, x1, y1, x2, y2, x3, y3);
		}
		/// <summary>
		/// The mode is reset so the next path starts a fresh edge. The last edge is flushed before
		/// the list is added, so it is included. Clearing currentList makes the next path build a
		/// new list.
		/// </summary>
		public override void EndPath()
		{
			this.mode = SelectionMode.None;
			this.FlushEdge();
			if (this.currentList != null)
			{
				this.output.AddList(this.currentList);
			}
			this.currentList = null;
		}
		private void AddCubicCurve(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
		{
		}
		/// <summary>
		/// Replaces currentEdge without storing the old one, so callers flush first whenever an
		/// edge is open. Ascending edges get VisibilityKind.Left2 and descending edges get Right2.
		/// </summary>
		private void StartEdge(bool ascending)
		{
			if (ascending)
			{
				this.currentEdge = new GlyphEdge(VisibilityKind.Left2);
				this.mode = SelectionMode.Ascending;
				return;
			}
			this.currentEdge = new GlyphEdge(VisibilityKind.Right2);
			this.mode = SelectionMode.Descending;
		}
		/// <summary>
		/// The list is created only when the first edge is flushed, so a path with no sloped
		/// segments leaves currentList null and EndPath adds nothing.
		/// </summary>
		private void FlushEdge()
		{
			if (this.currentEdge != null)
			{
				if (this.currentList == null)
				{
					this.currentList = new PolylineList();
				}
				this.currentList.AddPolyline(this.currentEdge);
			}
			this.currentEdge = null;
		}
	}
	/// <summary>
	/// Holds edges as a singly linked chain through GlyphEdge.Next. Lists are chained through
	/// nextList inside a PolylineSet. The min/max y bounds are cached and marked stale on every add
	/// or scale.
	/// </summary>
	internal class PolylineList
	{
		internal bool boundsValid;
		internal double minBound;
		internal double maxBound;
		internal GlyphEdge firstPolyline;
		internal GlyphEdge lastPolyline;
		internal int polylineCount;
		internal PolylineList nextList;
		/// <summary>
		/// Edges with no points are ignored and not counted. An added edge gets its Contour set to
		/// this list, which is how Rasterizer.IsInsideBoth finds the list from a sample.
		/// </summary>
		public void AddPolyline(GlyphEdge polyline)
		{
			if (polyline.PointCount == 0)
			{
				return;
			}
			if (this.firstPolyline == null)
			{
				this.firstPolyline = polyline;
				this.lastPolyline = polyline;
				polyline.Next = null;
			}
			else
			{
				this.lastPolyline.Next = polyline;
				this.lastPolyline = polyline;
				polyline.Next = null;
			}
			polyline.Contour = this;
			this.polylineCount++;
			this.boundsValid = false;
		}
		/// <summary>
		/// Scaling moves y values, so the cached bounds are marked stale.
		/// </summary>
		public void ApplyToPolylines(double scaleX, double scaleY)
		{
			for (GlyphEdge edge = this.firstPolyline; edge != null; edge = edge.Next)
			{
				edge.Scale(scaleX, scaleY);
			}
			this.boundsValid = false;
		}
		/// <summary>
		/// Returns false only when value lies inside the bounds and at least 1 unit from both ends.
		/// With min 10 and max 20: 15 gives false, 10.5 gives true (near min), 19.2 gives true
		/// (near max), and 25 gives true (outside).
		/// </summary>
		public bool IsOutsideRange(double value)
		{
			if (!this.boundsValid)
			{
				this.ComputeBounds();
			}
			if (value > this.maxBound || value < this.minBound)
			{
				return true;
			}
			if (value - this.minBound < 1d)
			{
				return true;
			}
			if (this.maxBound - value < 1d)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// minBound is the smallest TopY and maxBound the largest BottomY over all edges. An empty
		/// list leaves both values unchanged.
		/// </summary>
		private void ComputeBounds()
		{
			GlyphEdge edge = this.firstPolyline;
			if (edge == null)
			{
				return;
			}
			this.minBound = edge.TopY;
			this.maxBound = edge.BottomY;
			for (edge = edge.Next; edge != null; edge = edge.Next)
			{
				this.minBound = NMath.Min(edge.TopY, this.minBound);
				this.maxBound = NMath.Max(edge.BottomY, this.maxBound);
			}
		}
	}
	/// <summary>
	/// TotalPolylineCount walks every list on each call, so it costs one step per list.
	/// </summary>
	internal class PolylineSet
	{
		internal PolylineList firstList;
		internal PolylineList lastList;
		public int TotalPolylineCount
		{
			get
			{
				int count = 0;
				for (PolylineList list = this.firstList; list != null; list = list.nextList)
				{
					count += list.polylineCount;
				}
				return count;
			}
		}
		/// <summary>
		/// Lists with no edges are not added. Setting nextList to null cuts off any chain the list
		/// still carried.
		/// </summary>
		public void AddList(PolylineList list)
		{
			if (list.firstPolyline == null)
			{
				return;
			}
			if (this.firstList == null)
			{
				this.firstList = list;
				this.lastList = list;
				list.nextList = null;
				return;
			}
			this.lastList.nextList = list;
			this.lastList = list;
			list.nextList = null;
		}
		/// <summary>
		/// Scales every edge in every list. Unlike PolylineList.ApplyToPolylines, it does not
		/// change each list's boundsValid flag.
		/// </summary>
		public void TransformAll(double scaleX, double scaleY)
		{
			for (PolylineList list = this.firstList; list != null; list = list.nextList)
			{
				for (GlyphEdge edge = list.firstPolyline; edge != null; edge = edge.Next)
				{
					edge.Scale(scaleX, scaleY);
				}
			}
		}
	}
	/// <summary>
	/// The constructor leaves currentList null, so NextPolyline returns null until Reset is called.
	/// As a struct, a copy carries its own position.
	/// </summary>
	internal struct PolylineEnumerator
	{
		private PolylineSet polylineSet;
		private PolylineList currentList;
		private GlyphEdge currentPolyline;
		public PolylineEnumerator(PolylineSet polylineSet)
		{
			this.polylineSet = polylineSet;
			this.currentList = null;
			this.currentPolyline = null;
		}
		public void Reset()
		{
			this.currentList = this.polylineSet.firstList;
			this.currentPolyline = null;
		}
		/// <summary>
		/// A null currentPolyline means the next call starts at the head of currentList. When a
		/// list runs out, the loop moves to the next list and returns that list's first edge. Null
		/// marks the end of the whole set.
		/// </summary>
		public GlyphEdge NextPolyline()
		{
			while (true)
			{
				if (this.currentList == null)
				{
					return null;
				}
				if (this.currentPolyline == null)
				{
					this.currentPolyline = this.currentList.firstPolyline;
					return this.currentPolyline;
				}
				this.currentPolyline = this.currentPolyline.Next;
				if (this.currentPolyline != null)
				{
					return this.currentPolyline;
				}
				this.currentList = this.currentList.nextList;
				this.currentPolyline = null;
			}
		}
	}
	internal class ScanlineRasterizer : SpanRasterizerBase
	{
		public ScanlineRasterizer(int scanline, BitmapCanvas canvas) : base(scanline, canvas)
		{
		}
		/// <summary>
		/// Samples whose Time values are more than 1 apart are ignored. Otherwise a segment is
		/// covered when both times fall on the same side of a cell centre (0.5). When they sit in
		/// different cells, the start must be at or past its centre and the end at or before its
		/// own. Examples: 2.3 and 2.4 are covered; 2.3 and 2.7 are not; 2.7 and 3.2 are covered.
		/// </summary>
		public override void ProcessSegment(GlyphRasterizer rasterizer, int row, double position, Sample start, Sample end)
		{
			double startTime = start.Time;
			double endTime = end.Time;
			if (endTime - startTime > 1d)
			{
				return;
			}
			int startIndex = (int)startTime;
			int endIndex = (int)endTime;
			double startFraction = startTime - (double)startIndex;
			double endFraction = endTime - (double)endIndex;
			bool covered = false;
			if (startIndex == endIndex)
			{
				if ((startFraction >= 0.5 && endFraction >= 0.5) || (startFraction <= 0.5 && endFraction <= 0.5))
				{
					covered = true;
				}
			}
			else
			{
				covered = (startFraction >= 0.5 && endFraction <= 0.5);
			}
			if (covered)
			{
				this.AddCurveSpans(rasterizer, (int)position, startIndex, endIndex, start, end);
			}
		}
		/// <summary>
		/// When IsEdgeCoveredPair returns false, fills one row, from Row to Row + 1, with value 255
		/// over the segment's coverage.
		/// </summary>
		protected override void EmitCoverage(GlyphRasterizer rasterizer, ScanSegment segment)
		{
			if (!this.IsEdgeCoveredPair(this.outputSink, segment.Row, segment.Start, segment.End))
			{
				this.outputSink.FillSpan(segment.Coverage, 255, segment.Row, segment.Row + 1);
			}
		}
	}
	internal class EdgeBuffer
	{
		internal int Count;
		internal Sample[] items;
		public EdgeBuffer()
		{
			this.items = new Sample[0];
		}
		/// <summary>
		/// Sorts items[0..Count) ascending by Time. Each pass finds the first out-of-order pair and
		/// then bubbles the larger value to the end of the unsorted part, which shrinks by one.
		/// Equal times are never swapped, so their order is kept. Example: 1,3,2 becomes 1,2,3
		/// after one pass, and the next pass finds no descent and returns.
		/// </summary>
		internal void SortByX()
		{
			int count = this.Count;
			Sample[] samples = this.items;
			while (true)
			{
				Sample current = samples[0];
				int i = 1;
				while (i < count)
				{
					Sample next = samples[i];
					if (current.Time > next.Time)
					{
						break;
					}
					current = next;
					i++;
				}
				if (i >= count)
				{
					return;
				}
				samples[i - 1] = samples[i];
				samples[i] = current;
				i++;
				while (i < count)
				{
					Sample next = samples[i];
					if (current.Time > next.Time)
					{
						samples[i - 1] = next;
						samples[i] = current;
					}
					else
					{
						current = next;
					}
					i++;
				}
				count--;
			}
		}
	}
	internal struct BoundaryMarker
	{
		internal int Position;
		internal bool IsStart;
		public BoundaryMarker(int position, bool isStart)
		{
			this.Position = position;
			this.IsStart = isStart;
		}
	}
	internal abstract class Rasterizer
	{
		protected int scanlineY;
		public abstract void ProcessSegment(GlyphRasterizer rasterizer, int row, double position, Sample start, Sample end);
		public abstract void ProcessRow(int row);
		public Rasterizer(int scanlineY)
		{
			this.scanlineY = scanlineY;
		}
		public virtual void Begin(GlyphRasterizer rasterizer)
		{
		}
		/// <summary>
		/// Returns true only when IsOutsideRange holds for position in both samples' contour lists.
		/// Each list must therefore have position outside its y bounds or within 1 unit of one end.
		/// </summary>
		internal static bool IsInsideBoth(double position, Sample first, Sample second)
		{
			PolylineList firstList = first.Reading.Contour;
			PolylineList secondList = second.Reading.Contour;
			return firstList.IsOutsideRange(position) && secondList.IsOutsideRange(position);
		}
	}
	/// <summary>
	/// Equals compares all five fields. Size is the only one that can change after construction,
	/// through RoundSize.
	/// </summary>
	internal struct FontKey
	{
		internal readonly string FamilyName;
		internal double Size;
		internal readonly double Dpi;
		internal readonly ENFontVariant Variant;
		internal readonly ENFontRasterizationMode Rasterization;
		public FontKey(string familyName, double size, double dpi, ENFontVariant variant, ENFontRasterizationMode rasterization)
		{
			this.FamilyName = familyName;
			this.Size = size;
			this.Dpi = dpi;
			this.Variant = variant;
			this.Rasterization = rasterization;
		}
		public double PointSize
		{
			get
			{
				// Converts the size to device pixels. Size 12 at 96 DPI gives 12 * 96 / 72 = 16.
				double scale = this.Dpi / 72d;
				return this.Size * scale;
			}
		}
		internal Nevron.Nov.TrueType.NOTFontDescriptor ToDescriptor()
		{
			return new Nevron.Nov.TrueType.NOTFontDescriptor(this.FamilyName, this.Variant);
		}
		/// <summary>
		/// Rounds the scaled size to whole device pixels and converts back. Size 10 with factor 1.5
		/// at 96 DPI gives 20 pixels, so 15. Size 10 with factor 1 gives 13.33, rounded to 13, so
		/// 9.75.
		/// </summary>
		public FontKey ScaleSize(double factor)
		{
			double scale = this.Dpi / 72d;
			double size = NMath.Round(this.Size * factor * scale) / scale;
			return new FontKey(this.FamilyName, size, this.Dpi, this.Variant, this.Rasterization);
		}
		/// <summary>
		/// Rounds in place, the same way as ScaleSize with factor 1. On a copied struct only that
		/// copy changes.
		/// </summary>
		internal void RoundSize()
		{
			double scale = this.Dpi / 72d;
			this.Size = Math.Round(this.Size * scale) / scale;
		}
		public override bool Equals(object obj)
		{
			FontKey other = (FontKey)obj;
			return this.Rasterization == other.Rasterization && this.Dpi == other.Dpi && this.Size == other.Size && this.FamilyName == other.FamilyName && this.Variant == other.Variant;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
	internal class ScaledFont : Nevron.Nov.TrueType.NOTFontBase
	{
		internal ENFontRasterizationMode RasterizationMode;
		internal bool hasGridFit;
		internal bool hasAntialias;
		internal RasterGrid scaler;
		internal float pixelsPerEm;
		internal double dpiRatio;
		internal double inverseDpiRatio;
		internal float fontSize;
		internal float dpiX;
		internal float dpiY;
		internal double leftBearingX;
		internal double topBearingY;
		internal double boldLeftX;
		internal double boldTopY;
		internal double boldRightX;
		internal double maxLeftX;
		internal double maxTopY;
		internal double rightBearingX;
		internal double underlineOffset;
		internal double strikeOffset;
		internal double overlineOffset;
		internal double lineGap;
		internal Nevron.Nov.TrueType.NOTFont font;
		internal TextLayoutState cachedRun;
		internal byte hintingLevel;
		internal GlyphInfo[] glyphCache;
		internal double probeLength;
		internal char fillChar;
		/// <summary>
		/// The hinting level is chosen from the requested size before any rounding below. For modes
		/// other than Aliased, AntialiasedGridFit and SubPixelGridFit: sizes under 6 give 1, 6 to
		/// under 12 give 9, 12 to under 16 give 3, and 16 or more give 1. The cache has one slot
		/// per glyph in the glyph index, and the probe run at the end needs the metrics set above
		/// it.
		/// </summary>
		internal ScaledFont(Nevron.Nov.TrueType.NOTFontService service, Nevron.Nov.TrueType.NOTFont font, double dpi, double size, ENFontRasterizationMode mode) : base(service)
		{
			this.RasterizationMode = mode;
			this.hasGridFit = RasterizationSettings.HasSubpixelFlag(mode);
			this.hasAntialias = RasterizationSettings.HasHintingFlag(mode);
			this.font = font;
			this.pixelsPerEm = (float)size;
			this.fontSize = (float)size;
			// dpiRatio maps device units to 96-DPI units. At 144 DPI it is 0.667 and
			// inverseDpiRatio is 1.5.
			this.dpiRatio = 96d / dpi;
			this.inverseDpiRatio = 1d / this.dpiRatio;
			this.dpiY = (float)dpi;
			this.dpiX = (float)dpi;
			switch (mode)
			{
			case ENFontRasterizationMode.Aliased:
			case ENFontRasterizationMode.AntialiasedGridFit:
			case ENFontRasterizationMode.SubPixelGridFit:
				this.hintingLevel = 1;
				break;
			default:
				if (this.pixelsPerEm < 6f)
				{
					this.hintingLevel = 1;
				}
				else if (this.pixelsPerEm < 12f)
				{
					this.hintingLevel = 9;
				}
				else if (this.pixelsPerEm < 16f)
				{
					this.hintingLevel = 3;
				}
				else
				{
					this.hintingLevel = 1;
				}
				break;
			}
			GlyphTable glyphIndex = this.font.FileReader.GlyphIndex;
			if (glyphIndex == null)
			{
				this.glyphCache = new GlyphInfo[0];
			}
			else
			{
				this.glyphCache = new GlyphInfo[glyphIndex.Glyphs.Length];
			}
			bool antialiased = this.RasterizationMode != ENFontRasterizationMode.Aliased;
			FontFileReader reader = this.font.FileReader;
			HorizontalHeaderTable horizontalHeader = this.font.HorizontalHeader;
			HeaderTable header = reader.Header;
			FontHeaderTable fontHeader = reader.FontHeader;
			if (header != null)
			{
				// When this bit of the header value is set, pixelsPerEm is rounded to whole device
				// pixels. Size 10 at 96 DPI becomes 13.33, rounded to 13, so 9.75. fontSize keeps
				// 10, and Descriptor uses fontSize.
				bool integerScaling = (header.UnitsPerEm & 8) != 0;
				if (integerScaling)
				{
					float scale = this.dpiY / 72f;
					this.pixelsPerEm = (float)NMath.Round((double)(this.pixelsPerEm * scale)) / scale;
				}
			}
			this.scaler = new RasterGrid(this.dpiY, this.dpiX, this.pixelsPerEm, this.font.UnitsPerEm, header != null && (header.UnitsPerEm & 8) != 0, antialiased);
			double sampleHeight = this.scaler.SampleHeight;
			// Each metric is first cast to float, so these values have single precision. A
			// negative line gap is clamped to 0.
			if (horizontalHeader != null)
			{
				this.leftBearingX = (float)((double)horizontalHeader.Ascender * sampleHeight);
				this.topBearingY = (float)(-(float)horizontalHeader.Descender * sampleHeight);
				if (horizontalHeader.LineGap < 0)
				{
					this.rightBearingX = 0.0;
				}
				else
				{
					this.rightBearingX = (float)((double)horizontalHeader.LineGap * sampleHeight);
				}
			}
			// Without a font header, the bold values copy the values computed from the horizontal
			// header just above.
			if (fontHeader != null)
			{
				this.boldLeftX = (float)((double)fontHeader.XMaxExtent * sampleHeight);
				this.boldTopY = (float)(-(float)fontHeader.CaretSlopeRise * sampleHeight);
				if (fontHeader.CaretSlopeRun < 0)
				{
					this.boldRightX = 0.0;
				}
				else
				{
					this.boldRightX = (float)((double)fontHeader.CaretSlopeRun * sampleHeight);
				}
			}
			else
			{
				this.boldLeftX = this.leftBearingX;
				this.boldTopY = this.topBearingY;
				this.boldRightX = this.rightBearingX;
			}
			// Each max value is at least the matching bearing from the horizontal header.
			if (header != null)
			{
				this.maxLeftX = Math.Max(this.leftBearingX, (double)header.YMax * sampleHeight);
				this.maxTopY = Math.Max(this.topBearingY, (double)(-(double)header.XMax) * sampleHeight);
			}
			else
			{
				this.maxLeftX = this.leftBearingX;
				this.maxTopY = this.topBearingY;
			}
			this.underlineOffset = (double)(-(double)reader.UnderlinePosition) * sampleHeight;
			this.strikeOffset = (double)reader.StrikeoutPosition * sampleHeight;
			this.overlineOffset = (double)reader.OverlinePosition * sampleHeight;
			this.lineGap = (double)reader.LineGap * sampleHeight;
			// Measures the shaped ellipsis, glyphs 0 to 2, as a probe length, then resets the
			// rented run. A zero or negative measure becomes 0.001, so probeLength always ends up
			// positive.
			ScaledFontMetrics metrics = new ScaledFontMetrics(this.pixelsPerEm, this);
			Nevron.Nov.TrueType.NGlyphRun glyphRun = this.ShapeText(PerThreadPool.Current(), metrics, ScaledFont.Ellipsis, ViewKind.Value1, true, false);
			this.probeLength = glyphRun.GetRangeExtent(0, 2).GetLength();
			glyphRun.Reset();
			if (this.probeLength <= 0.0)
			{
				this.probeLength = 0.001;
			}
		}
		internal TextRotation ScaledFontMetrics
		{
			get
			{
				HorizontalHeaderTable horizontalHeader = this.font.HorizontalHeader;
				// The caret offset is scaled to pixels and then to 96-DPI units, so at 192 DPI it
				// is halved.
				return new TextRotation(horizontalHeader.CaretSlopeRise, horizontalHeader.CaretSlopeRun, (double)horizontalHeader.CaretOffset * this.scaler.SampleWidth * 96.0 / (double)this.dpiY);
			}
		}
		internal FontKey Descriptor
		{
			get
			{
				// Built from fontSize, not from pixelsPerEm, so rounding at construction does not
				// change the key.
				return new FontKey(this.font.Info.Description.m_FamilyName, this.fontSize, this.dpiY, this.font.Info.Description.m_FontVariant, this.RasterizationMode);
			}
		}
		internal TextLayoutState CachedRun
		{
			get
			{
				// Double-checked locking on this instance. The unlocked read skips the lock once
				// the run exists, and the read under the lock stops two threads from both running
				// the pre-program.
				if (this.cachedRun == null)
				{
					object lockObject;
					Monitor.Enter(lockObject = this);
					try
					{
						if (this.cachedRun == null)
						{
							FontFileReader reader = this.font.FileReader;
							CoordinateTable coordinateTable = reader.CoordinateTable;
							MaximumProfileTable maximumProfile = reader.MaximumProfile;
							RawTable preProgram = reader.PreProgram;
							// The run works on a clone of the font's layout state, so the font's
							// own state is not changed.
							TextLayoutState run = this.font.LayoutState.Clone(true);
							run.SetMetricsAndSamples(this.scaler, (coordinateTable == null) ? null : coordinateTable.Coordinates, (maximumProfile == null) ? 0 : maximumProfile.MaxTwilightPoints);
							if (preProgram != null)
							{
								// The interpreter stack is a shared resource, so it is locked for
								// the whole run. Its capacity is reset to the font's maximum stack
								// depth when a maximum profile table exists.
								IndexBuffer stack = InterpreterResources.Stack;
								object stackLock;
								Monitor.Enter(stackLock = stack);
								try
								{
									if (maximumProfile != null)
									{
										InterpreterResources.Stack.ResetWithCapacity(maximumProfile.MaxStackDepth);
									}
									try
									{
										// Exceptions from the pre-program are swallowed, so the
										// run is still cached and later calls do not retry it.
										BytecodeInterpreter.Execute(null, run, stack.Items, ref stack.Count, preProgram.Data, 0);
									}
									catch (Exception)
									{
									}
								}
								finally
								{
									Monitor.Exit(stackLock);
								}
							}
							this.cachedRun = run;
						}
					}
					finally
					{
						Monitor.Exit(lockObject);
					}
				}
				return this.cachedRun;
			}
		}
		internal ENFontRasterizationMode Mode
		{
			get
			{
				return this.RasterizationMode;
			}
		}
		internal double FontHeight
		{
			get
			{
				HeaderTable header = this.font.FileReader.Header;
				double height = (double)(header.YMin - header.XMin);
				return height * this.scaler.SampleWidth;
			}
		}
		/// <summary>
		/// Converts a point from font units to pixels, using SampleWidth for x and SampleHeight for
		/// y.
		/// </summary>
		internal NPoint ScalePoint(NPointI point)
		{
			NPoint result;
			result.X = this.scaler.SampleWidth * (double)point.X;
			result.Y = this.scaler.SampleHeight * (double)point.Y;
			return result;
		}
		internal double ScaleX(double value)
		{
			return this.scaler.SampleWidth * value;
		}
		internal double ScaleY(double value)
		{
			return this.scaler.SampleHeight * value;
		}
		/// <summary>
		/// Fills glyphs[0..count) from the cache and loads misses. Glyph id 0 leaves its slot
		/// untouched and makes the method return true. Ids index glyphCache directly, so they must
		/// be below its length. Exceptions from loading propagate, and the finally block releases
		/// the font lock.
		/// </summary>
		internal bool LoadGlyphs(ushort[] glyphIds, GlyphInfo[] glyphs, int count)
		{
			bool hasMissing = false;
			GlyphInfo[] cache = this.glyphCache;
			for (int i = 0; i < count; i++)
			{
				ushort glyphId = glyphIds[i];
				if (glyphId == 0)
				{
					hasMissing = true;
				}
				else
				{
					// The first read takes no lock. On a miss, the lock on the font and a second
					// read ensure each glyph is built only once.
					GlyphInfo glyph = cache[(int)glyphId];
					if (glyph == null)
					{
						object lockObject;
						Monitor.Enter(lockObject = this.font);
						try
						{
							glyph = cache[(int)glyphId];
							if (glyph == null)
							{
								glyph = new GlyphInfo(this, glyphId);
								bool loaded = false;
								StateStack stack = new StateStack();
								GlyphOutlineState state = new GlyphOutlineState();
								stack.context = this;
								stack.current = state;
								state.contourIndex = glyphId;
								state.hasPendingCurve = false;
								state.lastSegment = ChoiceKind.Square;
								loaded = this.TryLoadCurve(stack);
								glyph.HasPendingCurve = state.hasPendingCurve;
								glyph.LastSegment = state.lastSegment;
								if (loaded)
								{
									glyph.HintedBounds = state.hintedOutline.GetBounds();
									glyph.OriginalBounds = state.originalOutline.GetBounds();
									glyph.HintedOutline = state.hintedOutline;
									glyph.OriginalOutline = state.originalOutline;
									// UseOriginal decides whether the original or the hinted
									// bounds determine HasArea. A zero width or height means the
									// glyph has no area.
									if (glyph.UseOriginal)
									{
										glyph.HasArea = (glyph.OriginalBounds.Width > 0.0 && glyph.OriginalBounds.Height > 0.0);
									}
									else
									{
										glyph.HasArea = (glyph.HintedBounds.Width > 0.0 && glyph.HintedBounds.Height > 0.0);
									}
								}
								else
								{
									// TryLoadCurve returned false, so the bounds are zeroed and
									// the outlines are left unset.
									glyph.HintedBounds = NRectangle.Zero;
									glyph.OriginalBounds = NRectangle.Zero;
								}
								glyph.MinX = state.minX;
								glyph.MinY = state.minY;
								glyph.MaxX = state.maxX;
								glyph.MaxY = state.maxY;
								glyph.Complete();
								// The entry is cached only once its outline and bounds are filled,
								// so the unlocked read above never returns a half-built glyph.
								this.glyphCache[(int)glyphId] = glyph;
							}
						}
						finally
						{
							Monitor.Exit(lockObject);
						}
					}
					glyphs[i] = glyph;
				}
			}
			return hasMissing;
		}
		/// <summary>
		/// Width is the absolute difference of the header's YMin and XMin times SampleWidth,
		/// rounded up. Height does the same with YMax, XMax and SampleHeight. For example, a span
		/// of 2048 units at 0.0078125 pixels per unit gives 16.
		/// </summary>
		internal NSizeI GetBitmapSize()
		{
			HeaderTable header = this.font.FileReader.Header;
			double sampleWidth = this.scaler.SampleWidth;
			double sampleHeight = this.scaler.SampleHeight;
			double top = (double)header.YMin * sampleWidth;
			double bottom = (double)header.XMin * sampleWidth;
			double right = (double)header.YMax * sampleHeight;
			double left = (double)header.XMax * sampleHeight;
			double width = Math.Ceiling(Math.Abs(top - bottom));
			double height = Math.Ceiling(Math.Abs(right - left));
			return new NSizeI((int)width, (int)height);
		}
		/// <summary>
		/// Same load as LoadGlyphs, but fully under the lock. A load failure is traced, nothing is
		/// cached, and null is returned.
		/// </summary>
		internal GlyphInfo GetGlyph(ushort glyphId)
		{
			object lockObject;
			Monitor.Enter(lockObject = this.font);
			GlyphInfo result;
			try
			{
				// The whole lookup runs under the font lock. Unlike LoadGlyphs, id 0 is not
				// treated specially here.
				GlyphInfo glyph = this.glyphCache[(int)glyphId];
				if (glyph != null)
				{
					result = glyph;
				}
				else
				{
					glyph = new GlyphInfo(this, glyphId);
					bool loaded = false;
					StateStack stack = new StateStack();
					GlyphOutlineState state = new GlyphOutlineState();
					stack.context = this;
					stack.current = state;
					state.contourIndex = glyphId;
					state.hasPendingCurve = false;
					state.lastSegment = ChoiceKind.Square;
					try
					{
						loaded = this.TryLoadCurve(stack);
					}
					catch (Exception ex)
					{
						NTrace.WriteException("Failed to load glyph curve.", ex);
						result = null;
						// Returning from inside the try still runs the finally block, so the lock
						// is released.
						return result;
					}
					glyph.HasPendingCurve = state.hasPendingCurve;
					glyph.LastSegment = state.lastSegment;
					if (loaded)
					{
						glyph.HintedBounds = state.hintedOutline.GetBounds();
						glyph.OriginalBounds = state.originalOutline.GetBounds();
						glyph.HintedOutline = state.hintedOutline;
						glyph.OriginalOutline = state.originalOutline;
						if (glyph.UseOriginal)
						{
							glyph.HasArea = (glyph.OriginalBounds.Width > 0.0 && glyph.OriginalBounds.Height > 0.0);
						}
						else
						{
							glyph.HasArea = (glyph.HintedBounds.Width > 0.0 && glyph.HintedBounds.Height > 0.0);
						}
					}
					else
					{
						glyph.HintedBounds = NRectangle.Zero;
						glyph.OriginalBounds = NRectangle.Zero;
					}
					glyph.MinX = state.minX;
					glyph.MinY = state.minY;
					glyph.MaxX = state.maxX;
					glyph.MaxY = state.maxY;
					glyph.Complete();
					this.glyphCache[(int)glyphId] = glyph;
					result = glyph;
				}
			}
			finally
			{
				Monitor.Exit(lockObject);
			}
			return result;
		}
		internal Nevron.Nov.TrueType.NGlyphRun ShapeText(PerThreadPool pool, ScaledFontMetrics metrics, char[] text, ViewKind view, bool flag1, bool flag2)
		{
			// end is an inclusive index. For an empty array it is -1, which equals text.Length -
			// 1, so ShapeRange passes the array through unchanged.
			return this.ShapeRange(pool, metrics, text, 0, text.Length - 1, view, flag1, flag2);
		}
		/// <summary>
		/// start and end are inclusive. Only a true subrange is copied: start 2 and end 4 copy 3
		/// characters. The run is rented from the pool, and the constructor resets it after use.
		/// </summary>
		internal Nevron.Nov.TrueType.NGlyphRun ShapeRange(PerThreadPool pool, ScaledFontMetrics metrics, char[] text, int start, int end, ViewKind view, bool flag1, bool flag2)
		{
			Nevron.Nov.TrueType.NGlyphRun glyphRun = pool.RentGlyphRun();
			if (start != 0 || end != text.Length - 1)
			{
				int length = end - start + 1;
				char[] dst = new char[length];
				NArrayHelpers<char>.Copy(text, start, dst, 0, length);
				text = dst;
			}
			glyphRun.LayoutText(text, metrics, view, flag1, flag2);
			return glyphRun;
		}
		internal AlignKind GetAntialiasMode(bool forceFirst)
		{
			if (forceFirst)
			{
				return AlignKind.Value0;
			}
			// Antialiased and SubPixel give Value2. Aliased and both grid-fit modes give Value1.
			bool antialiased = this.RasterizationMode == ENFontRasterizationMode.Antialiased || this.RasterizationMode == ENFontRasterizationMode.SubPixel;
			if (antialiased)
			{
				return AlignKind.Value2;
			}
			return AlignKind.Value1;
		}
		internal ENFontRasterizationMode GetEffectiveMode()
		{
			// Only SubPixelGridFit maps to AntialiasedGridFit. Every other mode, Aliased included,
			// maps to Antialiased.
			if (this.RasterizationMode == ENFontRasterizationMode.SubPixelGridFit)
			{
				return ENFontRasterizationMode.AntialiasedGridFit;
			}
			return ENFontRasterizationMode.Antialiased;
		}
		internal bool TryLoadCurve(StateStack stack)
		{
			// When the glyph has no description, the state's bounds are still updated and false is
			// returned, so callers zero the glyph's bounds.
			GlyphDescription description = this.font.FileReader.GlyphTable.GetGlyph(stack.current.contourIndex);
			if (description == null)
			{
				stack.current.UpdateBounds(this);
				return false;
			}
			return description.Apply(stack);
		}
		/// <summary>
		/// Glyph instructions run only when the cached run exists, is marked Hinted, and the glyph
		/// has instructions. Otherwise, and also when interpretation throws, the hinted outline is
		/// a clone of the original. Kerned and HintingMode come from the run used and are copied
		/// onto the state. The result is always true.
		/// </summary>
		internal bool InterpretGlyph(StateStack stack)
		{
			bool kerned;
			ChoiceKind hintingMode;
			TextLayoutState layoutState = this.CachedRun;
			if (layoutState == null)
			{
				kerned = false;
				hintingMode = ChoiceKind.Square;
			}
			else
			{
				kerned = layoutState.Kerned;
				hintingMode = layoutState.HintingMode;
			}
			GlyphOutlineState state = stack.current;
			byte[] instructions = state.description.Instructions;
			if (layoutState != null && instructions != null && instructions.Length != 0 && layoutState.Hinted)
			{
				// The cached run is cloned, so per-glyph instructions cannot change the state
				// shared by all glyphs.
				TextLayoutState glyphState = layoutState.Clone(true);
				glyphState.SetRasterizationMode(this.RasterizationMode);
				glyphState.AltOutline.Load(state, this.scaler.SampleWidth, this.scaler.SampleHeight);
				try
				{
					IndexBuffer buffer = InterpreterResources.Stack;
					double[] contourStarts = null;
					object lockObject;
					Monitor.Enter(lockObject = buffer);
					try
					{
						buffer.ResetWithCapacity(this.font.FileReader.MaximumProfile.MaxStackDepth);
						// Before execution, the first coordinate of each non-empty contour is
						// recorded. The same isClosed and not-isOpen test guards
						// ApplyContourShifts below, so contourStarts is never null there.
						if (state.isClosed)
						{
							glyphState.Metrics.SampleWidth = 1.0;
							glyphState.Metrics.SampleHeight = 1.0;
							if (!state.isOpen)
							{
								contourStarts = new double[state.contourRanges.Length];
								int contourCount = contourStarts.Length;
								int i = 0;
								while (i < contourCount)
								{
									NRangeI range = state.contourRanges[i];
									if (range.Begin <= range.End)
									{
										contourStarts[i] = state.hintedOutline.Coordinates[range.Begin];
									}
									i++;
								}
							}
						}
						BytecodeInterpreter.Execute(null, glyphState, buffer.Items, ref buffer.Count, instructions, 0);
					}
					finally
					{
						Monitor.Exit(lockObject);
					}
					kerned = glyphState.Kerned;
					hintingMode = glyphState.HintingMode;
					// In modes without the hinting flag, the instructions still run. For closed
					// glyphs, only each contour's movement as a whole is kept. For other glyphs,
					// the original coordinates are restored, while the end point and flags keep
					// their hinted values.
					bool unhinted = !RasterizationSettings.HasHintingFlag(this.RasterizationMode);
					if (unhinted)
					{
						this.ClearOverlapFlags(glyphState);
					}
					state.SetEndPoint(glyphState);
					GlyphOutline outline = glyphState.AltOutline.Outline;
					state.hintedOutline = outline;
					if (!state.isOpen && unhinted)
					{
						if (state.isClosed)
						{
							this.ApplyContourShifts(state, contourStarts);
						}
						else
						{
							state.hintedOutline.Coordinates = (double[])state.originalOutline.Coordinates.Clone();
						}
					}
				}
				catch (Exception ex)
				{
					NTrace.WriteException("Failed to interpret program for glyph [" + state.contourIndex + "]", ex);
					state.hintedOutline = state.originalOutline.Clone();
				}
			}
			else
			{
				state.hintedOutline = state.originalOutline.Clone();
			}
			stack.current.hasPendingCurve = kerned;
			stack.current.lastSegment = hintingMode;
			return true;
		}
		internal void GetGlyphAdvance(int glyph, out double advance, out double bearing)
		{
			HorizontalMetricsTable2 metrics = this.font.HorizontalMetrics;
			int metricCount = this.font.HorizontalHeader.NumberOfHMetrics;
			// Returns raw font units. NumberOfHMetrics is passed so the table can handle glyphs
			// past its last full entry.
			advance = (double)metrics.GetAdvanceWidth(glyph, metricCount);
			bearing = (double)metrics.GetLeftSideBearing(glyph, metricCount);
		}
		internal void GetGlyphAdvanceScaled(int glyph, out double advance, out double bearing)
		{
			this.GetGlyphAdvance(glyph, out advance, out bearing);
			// Converts to pixels with SampleWidth, then rounds through Rounding.RoundTo64ths.
			advance = Rounding.RoundTo64ths(advance * this.scaler.SampleWidth);
			bearing = Rounding.RoundTo64ths(bearing * this.scaler.SampleWidth);
		}
		internal void GetGlyphOffset(int glyph, out double advance, out double bearing)
		{
			// The vertical metrics count comes from the vertical header when one exists, otherwise
			// from the horizontal one. With no vertical metrics table, advance is
			// scaler.SampleCount and bearing is 0, not table values.
			HorizontalMetricsTable metrics = this.font.VerticalMetrics;
			int metricCount;
			if (this.font.VerticalHeader == null)
			{
				metricCount = this.font.HorizontalHeader.NumberOfHMetrics;
			}
			else
			{
				metricCount = this.font.VerticalHeader.NumberOfMetrics;
			}
			if (metrics == null)
			{
				advance = this.scaler.SampleCount;
				bearing = 0.0;
				return;
			}
			advance = (double)metrics.GetAdvanceWidth(glyph, metricCount);
			bearing = (double)metrics.GetLeftSideBearing(glyph, metricCount);
		}
		/// <summary>
		/// Reuses shifts in place. Each entry starts as a contour's first coordinate before hinting
		/// and becomes hinted minus original. The coordinates are then reset to the original
		/// outline and each contour is moved by its delta. A start of 10.0 hinted to 10.4 moves
		/// every coordinate of that contour by 0.4. Empty ranges are skipped in both loops.
		/// </summary>
		private void ApplyContourShifts(GlyphOutlineState state, double[] shifts)
		{
			int count = shifts.Length;
			double[] coordinates = state.hintedOutline.Coordinates;
			int i = 0;
			while (i < count)
			{
				NRangeI range = state.contourRanges[i];
				if (range.Begin <= range.End)
				{
					shifts[i] = coordinates[range.Begin] - shifts[i];
				}
				i++;
			}
			coordinates = (double[])state.originalOutline.Coordinates.Clone();
			state.hintedOutline.Coordinates = coordinates;
			int j = 0;
			while (j < count)
			{
				NRangeI range = state.contourRanges[j];
				double shift = shifts[j];
				int k = range.Begin;
				while (k <= range.End)
				{
					coordinates[k] += shift;
					k++;
				}
				j++;
			}
		}
		private void GetGlyphOffsetScaled(int glyph, out double advance, out double bearing)
		{
			this.GetGlyphOffset(glyph, out advance, out bearing);
			// Same rounding as GetGlyphAdvanceScaled, but scaled by SampleHeight.
			advance = Rounding.RoundTo64ths(advance * this.scaler.SampleHeight);
			bearing = Rounding.RoundTo64ths(bearing * this.scaler.SampleHeight);
		}
		/// <summary>
		/// ClearSelectionMask is first OR'ed into every point's flags. Outlines with fewer than two
		/// points return before any change. Refresh at the end rebuilds the outline from the
		/// changed flags.
		/// </summary>
		internal void ClearOverlapFlags(TextLayoutState state)
		{
			ChannelFlags[] flags = state.AltOutline.Flags;
			int count = flags.Length;
			if (count <= 1)
			{
				return;
			}
			int last = count - 1;
			double[] xValues = state.AltOutline.XCoordinates;
			double[] yValues = state.AltOutline.YCoordinates;
			for (int i = 0; i < count; i++)
			{
				flags[i] |= ChannelFlags.ClearSelectionMask;
			}
			bool previousFlag = (flags[0] & ChannelFlags.Selected) == 0;
			double previousY = yValues[0];
			double previousX = xValues[0];
			for (int j = 1; j < count; j++)
			{
				bool currentFlag = (flags[j] & ChannelFlags.Selected) != 0;
				double y = yValues[j];
				double x = xValues[j];
				// When a point has exactly the same x and y as the point before it and both flag
				// tests pass, Overlap is cleared on both points. Equality is exact, so points
				// 0.001 apart are left alone.
				if (previousFlag && currentFlag && y == previousY && x == previousX)
				{
					flags[j - 1] &= ~ChannelFlags.Overlap;
					flags[j] &= ~ChannelFlags.Overlap;
				}
				previousFlag = currentFlag;
				previousX = x;
				previousY = y;
			}
			// The outline is treated as closed: the last point is compared with the first, and the
			// first point's Selected test is taken afresh.
			bool firstFlag = (flags[0] & ChannelFlags.Selected) != 0;
			double firstY = yValues[0];
			double firstX = xValues[0];
			if (previousFlag && firstFlag && firstY == previousY && firstX == previousX)
			{
				flags[last] &= ~ChannelFlags.Overlap;
				flags[0] &= ~ChannelFlags.Overlap;
			}
			state.AltOutline.Refresh(true, true);
		}
		/// <summary>
		/// The constructor shapes this text to measure probeLength.
		/// </summary>
		internal static char[] Ellipsis = new char[]
		{
			'.',
			'.',
			'.'
		};
	}
}
