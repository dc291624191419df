/*
 * Holds the mutable state an instruction interpreter needs while adjusting glyph outlines: two
 * outlines and three references into them, direction vectors, a scaled sample table, rounding
 * parameters and two int-keyed maps of byte blobs. The expected order is Initialize, which creates
 * both outlines and Indices, then SetMetricsAndSamples, which stores the raster grid and loads
 * samples, then optionally SetRasterizationMode. Each of these calls ResetState with a different
 * kind to restore defaults. Samples keep the scale they were written at and are rescaled to
 * EffectiveSize on every read. DecodeFlags sets Step, Offset and Bias, which the Paused and
 * Stopped modes of RoundWithMode read.
 */
using System;

using Nevron.Nov.Graphics;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Wraps an interpreter instance and all of its state.
	/// </summary>
	internal class TextLayoutState
	{
		#region Ctor

		/// <summary>
		/// Ctor.
		/// </summary>
		public TextLayoutState()
		{
			// Created here because Clone reads both maps unconditionally.
			this.ByteBlocks = new NMap<int, ByteBlob>();
			this.AltByteBlocks = new NMap<int, ByteBlob>();
		}

		#endregion

		#region Public Properties

		public double EffectiveSize
		{
			get
			{
				double result = 0;

				// Picks a pixel size along SkewVector: a horizontal vector (Y = 0) uses
				// PixelWidth, a vertical one (X = 0) uses PixelHeight, and a slanted one combines
				// both through ComputeDirectionalLength. With the reset default (1, 0), the result
				// is PixelWidth.
				if (this.SkewVector.Y == 0)
				{
					result = this.Metrics.PixelWidth;
				}
				else if (this.SkewVector.X == 0)
				{
					result = this.Metrics.PixelHeight;
				}
				else
				{
					result = global::Nevron.Nov.Internal.Rounding.ComputeDirectionalLength(this.Metrics.PixelWidth, this.Metrics.PixelHeight, this.SkewVector);
				}

				return result;
			}
		}

		/// <summary>
		/// Returns 0 for the base outline, 1 for the alternate outline, -1 otherwise.
		/// </summary>
		public int ActiveIndex
		{
			get
			{
				// Compared by reference; ResetState points all three references at AltOutline, so
				// ActiveIndex, XIndex and YIndex read 1 afterwards whenever the two outlines are
				// distinct objects.
				if (this.ActiveOutline == this.BaseOutline)
				{
					return 0;
				}
				else if (this.ActiveOutline == this.AltOutline)
				{
					return 1;
				}

				return -1;
			}
		}

		/// <summary>
		/// Returns 0 for the base outline, 1 for the alternate outline, -1 otherwise.
		/// </summary>
		public int XIndex
		{
			get
			{
				if (this.XOutline == this.BaseOutline)
				{
					return 0;
				}
				else if (this.XOutline == this.AltOutline)
				{
					return 1;
				}

				return -1;
			}
		}

		/// <summary>
		/// Returns 0 for the base outline, 1 for the alternate outline, -1 otherwise.
		/// </summary>
		public int YIndex
		{
			get
			{
				if (this.YOutline == this.BaseOutline)
				{
					return 0;
				}
				else if (this.YOutline == this.AltOutline)
				{
					return 1;
				}

				return -1;
			}
		}

		#endregion

		#region Preprogram Setup

		/// <summary>
		/// NAME: Initialize.
		/// </summary>
		/// <param name="maxpMemory"></param>
		/// <param name="maxpStorageCount"></param>
		public void Initialize(ushort maxpMemory, int maxpStorageCount)
		{
			// Both outlines take this state as their owner, but only the base outline is sized
			// here, with maxpStorageCount + 4, the same padding SetMetricsAndSamples applies.
			this.BaseOutline = new GlyphOutline2(this);
			this.AltOutline = new GlyphOutline2(this);

			this.BaseOutline.Initialize(maxpStorageCount + 4);

			// A new int array is zero-filled; Clone gives the copy its own array.
			this.Indices = new int[maxpMemory];

			// Reset
			this.ResetState(QualityKind.Value1);
		}

		#endregion

		#region Program Setup

		public void SetMetricsAndSamples(RasterGrid rasterizationSettings, double[] samples, int storageCount)
		{
			// Calls Initialize on BaseOutline, so the Initialize method of this class must have
			// created it first.
			storageCount += 4;
			// Metrics must be assigned before the loop below, because each sample takes
			// Metrics.SampleCount as its scale.
			this.Metrics = rasterizationSettings;

			this.BaseOutline.Initialize(storageCount);

			// With Samples null, GetScaledSample returns 0, TryGetScaledSample yields 0 and
			// returns false for non-negative indexes, and both setters do nothing.
			if (samples == null)
			{
				this.Samples = null;
			}
			else
			{
				int length = samples.Length;
				this.Samples = new ScaledValue[length];

				for (int index = 0; index < length; index++)
				{
					// Tagged with the metric scale, so a later read yields Value * EffectiveSize /
					// SampleCount; e.g. 1024 with SampleCount 2048 at EffectiveSize 12 gives 6
					// before rounding.
					this.Samples[index] = new ScaledValue(samples[index], this.Metrics.SampleCount);
				}
			}

			this.ResetState(QualityKind.Value2);
		}

		/// <param name="fontRasterizationMode"></param>
		public void SetRasterizationMode(Nevron.Nov.Graphics.ENFontRasterizationMode fontRasterizationMode)
		{
			// Value3 resets only Mode, the vectors and the outline references, plus the defaults
			// when Dirty is set; the mode is assigned after the reset, which does not touch it.
			this.ResetState(QualityKind.Value3);
			this.RasterizationMode = fontRasterizationMode;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// NAME: cvt
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public double GetScaledSample(int index)
		{
			// Negative or too-large indexes and a null table all read as 0 instead of throwing.
			if (index < 0 || this.Samples == null || index >= this.Samples.Length)
			{
				return 0;
			}

			ScaledValue sample = this.Samples[index];
			// Rescales from the size the sample was stored at to the current EffectiveSize, then
			// rounds.
			return global::Nevron.Nov.Internal.Rounding.RoundTo64ths(sample.Value * this.EffectiveSize / sample.Scale);
		}

		/// <summary>
		/// NAME: CVT
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool TryGetScaledSample(int index, out double value)
		{
			// A negative index reports success with value 0, whereas an index past the end or a
			// null Samples reports failure; both set value to 0.
			if (index < 0)
			{
				value = 0;
				return true;
			}
			if (this.Samples == null || index >= this.Samples.Length)
			{
				value = 0;
				return false;
			}

			ScaledValue sample = this.Samples[index];
			value = global::Nevron.Nov.Internal.Rounding.RoundTo64ths(sample.Value * this.EffectiveSize / sample.Scale);
			return true;
		}

		/// <summary>
		/// NAME: WCVTF
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void SetSampleAtCurrentSize(int index, double value)
		{
			if (index < 0 || this.Samples == null || index >= this.Samples.Length)
			{
				return;
			}

			// Stored with the current EffectiveSize as its scale, so it reads back unchanged at
			// that size and rescales proportionally later; e.g. 3 stored at size 12 reads as 3 *
			// 24 / 12 = 6 at size 24.
			ScaledValue sample;
			sample.Value = value;
			sample.Scale = this.EffectiveSize;
			this.Samples[index] = sample;
		}

		/// <summary>
		/// NAME: WCVTP
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void SetSampleAtMetricSize(int index, double value)
		{
			if (index < 0 || this.Samples == null || index >= this.Samples.Length)
			{
				return;
			}

			// Stored at Metrics.SampleCount, the same scale as samples loaded by
			// SetMetricsAndSamples, so it reads back as value * EffectiveSize / SampleCount.
			ScaledValue sample;
			sample.Value = value;
			sample.Scale = this.Metrics.SampleCount;
			this.Samples[index] = sample;
		}

		/// <param name="distance"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void ProjectVector(double distance, out double x, out double y)
		{
			// Scales SkewVector by distance; with the default (1, 0), all of distance goes to x.
			x = distance * this.SkewVector.X;
			y = distance * this.SkewVector.Y;
		}

		/// <param name="distance"></param>
		/// <param name="compensation"></param>
		/// <returns></returns>
		public double RoundCoordinate(double distance, double compensation)
		{
			// Uses the mode held in Rounding, which ResetState sets to Idle.
			return RoundWithMode(this.Rounding, distance, compensation);
		}

		/// <param name="distance"></param>
		/// <param name="compensation"></param>
		/// <returns></returns>
		public static double AdjustSpan(double distance, double compensation)
		{
			double result;

			// Compensation is applied away from zero, and a result whose sign flips is clamped to
			// 0; e.g. 0.3 with -0.5 gives -0.2, clamped to 0, while -0.3 with 0.5 gives -0.8. A
			// zero distance takes the first branch without the clamp.
			if (distance >= 0)
			{
				result = distance + compensation;
				if (distance > 0 && result < 0)
				{
					result = 0;
				}
			}
			else
			{
				result = distance - compensation;
				if (result > 0)
				{
					result = 0;
				}
			}

			return result;
		}

		/// <param name="period"></param>
		/// <param name="flags"></param>
		public void DecodeFlags(double period, int flags)
		{
			// Bits 7-6 choose Step as half, one or two periods, with value 3 also giving one
			// period; bits 5-4 choose Offset as 0, 1/4, 1/2 or 3/4 of Step; bits 3-0 choose Bias,
			// where 0 gives Step - 1 and n gives (n - 4) * Step / 8. E.g. flags 0x68 with period 1
			// gives Step 1, Offset 0.5, Bias 0.5.
			int round_mode = (flags & 0xC0) >> 6;

			switch (round_mode)
			{
				case 0:
					this.Step = period * 0.5;
					break;

				case 1:
					this.Step = period;
					break;

				case 2:
					this.Step = period * 2.0;
					break;

				case 3:
					this.Step = period;
					break;
			}

			// Offset and Bias derive from Step, so the Step switch must run first.
			switch ((flags & 0x30) >> 4)
			{
				case 0:
					this.Offset = 0;
					break;

				case 1:
					this.Offset = this.Step * 0.25;
					break;

				case 2:
					this.Offset = this.Step * 0.5;
					break;

				case 3:
					this.Offset = this.Step * 0.75;
					break;
			}

			if ((flags & 0x0f) == 0)
			{
				this.Bias = this.Step - 1;
			}
			else
			{
				this.Bias = ((flags & 0x0f) - 4) * this.Step / 8;
			}
		}

		/// <summary>
		/// Returns a deep clone.
		/// </summary>
		/// <param name="copyAltOutline"></param>
		/// <returns></returns>
		public TextLayoutState Clone(bool copyAltOutline)
		{
			TextLayoutState clone = new TextLayoutState();

			// Each copied outline has its Transform pointed at the clone so it no longer refers to
			// this state.
			if (this.BaseOutline != null)
			{
				clone.BaseOutline = this.BaseOutline.Clone();
				clone.BaseOutline.Transform = clone;
			}

			if (this.AltOutline != null)
			{
				if (copyAltOutline)
				{
					clone.AltOutline = this.AltOutline.Clone();
					clone.AltOutline.Transform = clone;
				}
				else
				{
					// Without copyAltOutline, the clone gets a fresh alternate outline owned by
					// the clone.
					clone.AltOutline = new GlyphOutline2(clone);
				}
			}

			// References are remapped by identity: anything that is not the base outline,
			// including a reference to the alternate, becomes the clone's alternate outline.
			if (this.ActiveOutline == this.BaseOutline)
			{
				clone.ActiveOutline = clone.BaseOutline;
			}
			else
			{
				clone.ActiveOutline = clone.AltOutline;
			}

			if (this.XOutline == this.BaseOutline)
			{
				clone.XOutline = clone.BaseOutline;
			}
			else
			{
				clone.XOutline = clone.AltOutline;
			}

			if (this.YOutline == this.BaseOutline)
			{
				clone.YOutline = clone.BaseOutline;
			}
			else
			{
				clone.YOutline = clone.AltOutline;
			}

			// Array.Clone gives the copy its own arrays; ScaledValue is a struct, so sample
			// entries are copied by value.
			if (this.Indices != null)
			{
				clone.Indices = ((int[])(this.Indices.Clone()));
			}

			if (this.Samples != null)
			{
				clone.Samples = ((ScaledValue[])(this.Samples.Clone()));
			}

			clone.Phase1 = this.Phase1;
			clone.Phase2 = this.Phase2;
			clone.Phase3 = this.Phase3;

			clone.ScaleVector = this.ScaleVector;
			clone.SkewVector = this.SkewVector;
			clone.OffsetVector = this.OffsetVector;

			clone.LineWidth = this.LineWidth;
			clone.StrokeOffset = this.StrokeOffset;
			clone.StrokeCoefficient = this.StrokeCoefficient;

			clone.Quality = this.Quality;
			clone.CharSpacing = this.CharSpacing;
			clone.Offset = this.Offset;
			clone.Step = this.Step;
			clone.Bias = this.Bias;

			clone.Metrics = this.Metrics;

			clone.Hinted = this.Hinted;
			clone.Dirty = this.Dirty;
			clone.Antialiased = this.Antialiased;
			clone.Kerned = this.Kerned;

			clone.HintingMode = this.HintingMode;

			clone.Mode = this.Mode;
			clone.Scale = this.Scale;
			clone.Rounding = this.Rounding;
			clone.Initialized = this.Initialized;

			// Replaces the maps the clone's constructor created with new NMap instances built from
			// this state's maps.
			clone.AltByteBlocks = new NMap<int, ByteBlob>((INSet<NKeyValuePair<int, ByteBlob>>)this.AltByteBlocks);
			clone.ByteBlocks = new NMap<int, ByteBlob>((INSet<NKeyValuePair<int, ByteBlob>>)this.ByteBlocks);

			return clone;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Turns "uninitialized graphics state variables" into "graphics state variables".
		/// </summary>
		/// <param name="kind"></param>
		private void ResetState(QualityKind kind)
		{
			// Value1 and Value2 reset both groups below, Value3 resets only the second unless
			// Dirty forces the first, and any other kind throws.
			bool resetGraphicsState;
			bool resetDefaultGraphicsState = false;

			switch (kind)
			{
				case QualityKind.Value1:
					resetGraphicsState = true;
					resetDefaultGraphicsState = true;
					break;

				case QualityKind.Value2:
					resetGraphicsState = true;
					resetDefaultGraphicsState = true;
					break;

				case QualityKind.Value3:
					resetGraphicsState = true;
					break;

				default:
					throw new Exception();
			}

			// Dirty forces the defaults back even for Value3; nothing here clears Dirty.
			if (resetDefaultGraphicsState || this.Dirty)
			{
				this.Initialized = true;
				this.HintingMode = ChoiceKind.Value1;

				this.CharSpacing = ValueConverter.vsj(9);

				this.Quality = 3;

				this.Hinted = true;

				this.Antialiased = true;
				this.Scale = 1.0;
				this.Kerned = false;
				this.StrokeOffset = 0;
				this.StrokeCoefficient = 0;

				this.LineWidth = 1.0625;
				this.Rounding = ExecutionState.Idle;
				this.Step = 1.0;
				this.Offset = 0;
				this.Bias = 0;
				this.Phase1 = this.Phase2 = this.Phase3 = 0;
			}

			if (resetGraphicsState)
			{
				this.Mode = 1;

				this.ScaleVector.X = 1.0;
				this.ScaleVector.Y = 0;
				this.SkewVector.X = 1.0;
				this.SkewVector.Y = 0;
				this.OffsetVector.X = 1.0;
				this.OffsetVector.Y = 0;

				// All three working references are pointed at the alternate outline, not the base
				// one.
				this.ActiveOutline = this.XOutline = this.YOutline = this.AltOutline;
			}
		}

		/// <param name="mode"></param>
		/// <param name="distance"></param>
		/// <param name="compensation"></param>
		/// <returns></returns>
		public double RoundWithMode(ExecutionState mode, double distance, double compensation)
		{
			double result;
			bool negative;

			// Rounds the magnitude and restores the sign at the end, so every mode is symmetric
			// about zero; the distance > 0 tests below catch compensation driving a positive
			// magnitude to zero or below.
			if (distance < 0)
			{
				distance = -distance;
				negative = true;
			}
			else
			{
				negative = false;
			}

			switch (mode)
			{
				// Adds compensation without snapping to a grid; only the final 1/64 step applies.
				case ExecutionState.Default2:
					result = distance + compensation;
					if (distance > 0 && result < 0)
					{
						result = 0;
					}
					break;

				// Rounds half up, so 2.3 gives 2 and 2.5 gives 3.
				case ExecutionState.Idle:
					result = distance + compensation;
					if (distance > 0 && result > 0)
					{
						result = (int)(result + 0.5);
					}
					else
					{
						result = 0;
					}
					break;

				case ExecutionState.Hold:
					result = distance + compensation;
					if (distance > 0 && result > 0)
					{
						result = System.Math.Ceiling(result);
					}
					else
					{
						result = 0;
					}
					break;

				case ExecutionState.Resume:
					result = distance + compensation;
					if (distance > 0 && result > 0)
					{
						result = System.Math.Floor(result);
					}
					else
					{
						result = 0;
					}
					break;

				// Snaps to the half-integer at or below, so 2.3 and 2.9 both give 2.5; unlike the
				// modes above, a zero distance is not forced to 0.
				case ExecutionState.Done:
					result = 0.5 + System.Math.Floor(distance + compensation);
					if (distance > 0 && result < 0)
					{
						result = 0.5;
					}
					break;

				case ExecutionState.Pending:
					result = (distance + compensation) * 2.0;
					if (distance > 0 && result < 0)
					{
						result = 0;
					}
					else
					{
						result = global::Nevron.Nov.Internal.Rounding.RoundToWhole(result) * 0.5;
					}
					break;

				// Snaps to the grid from DecodeFlags: with Step 1, Offset 0.5 and Bias 0.5,
				// distance 2.3 gives floor(2.3) = 2, then 2 * 1 + 0.5 = 2.5.
				case ExecutionState.Paused:
					result = System.Math.Floor((distance - this.Offset + this.Bias + compensation) / this.Step);
					if (distance > 0 && result < 0)
					{
						result = 0;
					}
					result = result * this.Step + this.Offset;
					break;

				case ExecutionState.Stopped:
					// Same scheme as Paused, but on a grid of Step * SqrtHalf and with
					// RoundToWhole in place of flooring.
					double c = this.Step * SqrtHalf;
					result = global::Nevron.Nov.Internal.Rounding.RoundToWhole((distance - this.Offset + this.Bias + compensation) / c);
					if (distance > 0 && result < 0)
					{
						result = 0;
					}
					result = result * c + this.Offset;
					break;

				default:
					result = 0;
					break;
			}

			// Every result is quantized to 1/64 with half up; e.g. 2.3 gives (int)(147.2 + 0.5) =
			// 147, so 147 / 64.
			result = (int)(result * 64.0 + 0.5) / 64.0;

			if (negative)
			{
				result = -result;
			}

			return result;
		}

		#endregion

		#region Cache

		/// <summary>
		/// Grid factor for the Stopped rounding mode.
		/// </summary>
		internal static double SqrtHalf = System.Math.Sqrt(2) * 0.5;
		internal static int DefaultSize = 12;

		#endregion

		public int Phase1;
		public int Phase2;
		public int Phase3;
		/// <summary>
		/// ResetState sets all three vectors to (1, 0); SkewVector also drives EffectiveSize and
		/// ProjectVector.
		/// </summary>
		public UnitDirection ScaleVector;
		public UnitDirection SkewVector;
		public UnitDirection OffsetVector;
		public GlyphOutline2 ActiveOutline;
		public GlyphOutline2 XOutline;
		public GlyphOutline2 YOutline;
		public GlyphOutline2 BaseOutline;
		public GlyphOutline2 AltOutline;
		public double LineWidth;
		public double StrokeOffset;
		public double StrokeCoefficient;
		public int Quality;
		public double CharSpacing;
		/// <summary>
		/// Offset, Step and Bias set the grid for the Paused and Stopped modes; DecodeFlags sets
		/// them, and ResetState restores Offset 0, Step 1, Bias 0.
		/// </summary>
		public double Offset;
		public double Step;
		public double Bias;
		public RasterGrid Metrics;
		public bool Hinted;
		/// <summary>
		/// When set, every ResetState call also restores the defaults, Value3 included.
		/// </summary>
		public bool Dirty;
		public bool Antialiased;
		public bool Kerned;
		public ChoiceKind HintingMode;
		public int Mode;
		public double Scale;
		/// <summary>
		/// Mode used by RoundCoordinate.
		/// </summary>
		public ExecutionState Rounding;
		public bool Initialized;
		public int[] Indices;
		/// <summary>
		/// Each entry keeps the scale it was written at, and the accessors rescale on read.
		/// </summary>
		public ScaledValue[] Samples;
		public NMap<int, ByteBlob> ByteBlocks;
		public NMap<int, ByteBlob> AltByteBlocks;

		internal ENFontRasterizationMode RasterizationMode;
	};
}
