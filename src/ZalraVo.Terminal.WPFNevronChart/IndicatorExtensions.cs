/*
 * Converts indicator, parameter, style and drawing data between the in-memory chart model, the
 * settings-file types and the algorithm domain types. ToSettings and ToChartMdl are the two
 * directions of the settings round trip. Each is built from per-collection converters that call
 * small enum switches, and most of those switches fall back to a default for unlisted values.
 * ToChartShape turns one drawable object from an algorithm into a chart shape, using shared
 * helpers for colors, times, widths, styles and levels. Other helpers convert colors, time frames,
 * price sides, parameter values and mapping names; the only shared state is a read-only name
 * table.
 */
using Nevron.Chart;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ZalraVo.Algo.Domain;
using static ZalraVo.Algo.Domain.Drawable.Types;
using static ZalraVo.Algo.Domain.Feed.Types;
using static ZalraVo.Algo.Domain.Metadata.Types;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using LineStyle = ZalraVo.Terminal.Settings.Templates.LineStyle;
using MarkerSize = ZalraVo.Terminal.Settings.Templates.MarkerSize;
using DomainLineStyle = ZalraVo.Algo.Domain.Metadata.Types.LineStyle;

namespace ZalraVo.Terminal.WPFNevronChart
{
	/// <summary>
	/// Every member is static, and the class holds one field, the read-only name table, so the
	/// conversions do not depend on one another being called first.
	/// </summary>
	public static class IndicatorExtensions
	{
		#region Mapping to settings file format

		/// <summary>
		/// Converts each indicator in enumeration order into a new settings list. Each conversion
		/// takes that indicator's own read lock, so no single lock spans the whole collection.
		/// </summary>
		public static Indicators ToSettings(this AlgoIndicatorsModel indicators)
		{
			var result = new Indicators();
			foreach (var indicator in indicators)
			{
				var indToTemplate = ToSettings(indicator);
				result.Add(indToTemplate);
			}
			return result;
		}

		/// <summary>
		/// Copies one indicator into a new settings object. Every read happens while the
		/// indicator's read lock is held, including the nested collection conversions and the final
		/// ToVisualizationSettings call that receives the result.
		/// </summary>
		public static Indicator ToSettings(this AlgoIndicator indicator)
		{
			using (indicator.GetReadLock())
			{
				var result = new Indicator();

				result.PluginKeyV2 = ToSettings(indicator.PluginKey);
				result.Name = indicator.Name;
				result.Guid = indicator.IndGuid;
				result.Copyright = indicator.Copyright;
				result.Description = indicator.Description;
				result.UiDisplayName = indicator.UiDisplayName;
				result.Error = indicator.Error;
				result.ShowInSeparateWindow = indicator.ShowInSeparateWindow;
				// Cast by numeric value, so both update-type enums must keep the same numbering
				// for the values to line up.
				result.UpdateIndicatorType = (UpdateIndicatorTypes)indicator.UpdateIndicatorType;
				result.WindowId = indicator.WindowId;
				result.Parameters = ToSettings(indicator.Parameters);
				result.Inputs = ToSettings(indicator.Inputs);
				result.Lines = ToSettings(indicator.OutputLines);
				result.Levels = ToSettings(indicator.Levels);
				// The window mappings come from CloneDrawablesWindowIdMappings. The dictionary
				// overload below flattens them into default-to-target id pairs.
				result.ShapeWindowMappings = ToSettings(indicator.DrawableObjects.CloneDrawablesWindowIdMappings());
				// Runs last, once the mapped fields are set, and is handed the same result object
				// while the lock is still held.
				indicator.ToVisualizationSettings(result);
				return result;
			}
		}

		/// <summary>
		/// Returns null for a null key, so ToSettings(AlgoIndicator) can pass a missing plugin key
		/// through without its own check.
		/// </summary>
		public static IndicatorPluginKeyV2 ToSettings(this AlgoPluginKey key)
		{
			if (key == null)
				return null;

			return new IndicatorPluginKeyV2
			{
				DescriptorId = key.DescriptorId,
				PackageId = key.PackageId,
			};
		}

		/// <summary>
		/// Copies parameter metadata field by field into new settings objects and stores ErrorCode
		/// as MetadataError. The list must not be null, because foreach over null throws
		/// NullReferenceException.
		/// </summary>
		public static List<IndicatorParameter> ToSettings(this List<IndicatorParameterInfo> parameters)
		{
			var result = new List<IndicatorParameter>();
			foreach (var parameter in parameters)
			{
				var converted = new IndicatorParameter
				{
					Id = parameter.Id,
					Name = parameter.Name,
					DataType = parameter.DataType,
					Value = parameter.Value,
					IsEnum = parameter.IsEnum,
					EnumNames = parameter.EnumNames,
					IsRequired = parameter.IsRequired,
					MetadataError = parameter.ErrorCode,
					FileFilters = parameter.FileFilters
				};

				result.Add(converted);
			}
			return result;
		}

		/// <summary>
		/// Builds one settings input per input, in the same order, with ErrorCode stored as
		/// MetadataError. A null list throws at the foreach.
		/// </summary>
		public static List<IndicatorInput> ToSettings(this List<IndicatorInputInfo> inputs)
		{
			var result = new List<IndicatorInput>();
			foreach (var input in inputs)
			{
				var converted = new IndicatorInput
				{
					Id = input.Id,
					Name = input.Name,
					MetadataError = input.ErrorCode,
					DataSeriesBaseType = input.DataSeriesBaseType,
					Reduction = input.Reduction
				};

				result.Add(converted);
			}
			return result;
		}

		/// <summary>
		/// Passes each output line's enum properties through the ToSettings switches below, so an
		/// unknown enum value is saved as that switch's default. IsMarkerLine is derived rather
		/// than copied: it is true only when the line's DataType is Marker.
		/// </summary>
		public static List<IndicatorLine> ToSettings(this List<AlgoIndicatorLine> lines)
		{
			var result = new List<IndicatorLine>();
			foreach (var line in lines)
			{
				var converted = new IndicatorLine
				{
					Id = line.Id,
					Name = line.Name,
					ErrorCode = line.ErrorCode,
					Type = line.Type.ToSettings(),
					Color = line.Color,
					Width = line.Width.ToSettings(),
					Style = line.Style.ToSettings(),
					PointShape = line.PointShape.ToSettings(),
					MarkerSize = line.MarkerSize.ToSettings(),
					IsMarkerLine = line.DataType == IndicatorOutputDataType.Marker,
					WindowId = line.WindowId,
					DefaultType = line.DefaultType.ToSettings(),
				};
				result.Add(converted);
			}
			return result;
		}

		/// <summary>
		/// Copies levels in order, with width and style passed through the same switches as output
		/// lines.
		/// </summary>
		public static List<IndicatorLevel> ToSettings(this List<AlgoIndicatorLevel> levels)
		{
			var result = new List<IndicatorLevel>();
			foreach (var level in levels)
			{
				var converted = new IndicatorLevel
				{
					Value = level.Value,
					Name = level.Name,
					Color = level.Color,
					Width = level.Width.ToSettings(),
					Style = level.Style.ToSettings(),
					WindowId = level.WindowId
				};
				result.Add(converted);
			}

			return result;
		}

		/// <summary>
		/// Flattens the dictionary into a list. Each key becomes DefaultWindowId and the entry's
		/// TargetWindowId is kept, so an entry 2 with target 4 becomes { DefaultWindowId = 2,
		/// TargetWindowId = 4 }. List order follows dictionary enumeration.
		/// </summary>
		public static List<IndicatorWindowMapping> ToSettings(this Dictionary<int, DrawablesWindowIdMapping> mappings)
		{
			var result = new List<IndicatorWindowMapping>();

			foreach (var mapping in mappings)
			{
				var windowMapping = new IndicatorWindowMapping { DefaultWindowId = mapping.Key, TargetWindowId = mapping.Value.TargetWindowId };
				result.Add(windowMapping);
			}

			return result;
		}

		/// <summary>
		/// Maps each line type by name. Any unlisted value is saved as Line, not as None.
		/// </summary>
		public static SetType ToSettings(this IndicatorLineTypes lineType)
		{
			switch (lineType)
			{
				case IndicatorLineTypes.None:
					return SetType.None;
				case IndicatorLineTypes.Line:
					return SetType.Line;
				case IndicatorLineTypes.DiscontinuousLine:
					return SetType.DiscontinuousLine;
				case IndicatorLineTypes.Histogram:
					return SetType.Histogram;
				case IndicatorLineTypes.Symbols:
					return SetType.Symbols;
				default:
					return SetType.Line;
			}
		}

		/// <summary>
		/// Maps widths by name; an unlisted width is saved as OnePixel.
		/// </summary>
		public static LineWidth ToSettings(this IndicatorLineWidths lineWidth)
		{
			switch (lineWidth)
			{
				case IndicatorLineWidths.OnePixel:
					return LineWidth.OnePixel;
				case IndicatorLineWidths.TwoPixels:
					return LineWidth.TwoPixels;
				case IndicatorLineWidths.ThreePixels:
					return LineWidth.ThreePixels;
				case IndicatorLineWidths.FourPixels:
					return LineWidth.FourPixels;
				case IndicatorLineWidths.FivePixels:
					return LineWidth.FivePixels;
				default:
					return LineWidth.OnePixel;
			}
		}

		/// <summary>
		/// Maps styles by name; an unlisted style is saved as Solid.
		/// </summary>
		public static LineStyle ToSettings(this IndicatorLineStyles lineStyle)
		{
			switch (lineStyle)
			{
				case IndicatorLineStyles.Solid:
					return LineStyle.Solid;
				case IndicatorLineStyles.Dash:
					return LineStyle.Dash;
				case IndicatorLineStyles.Dot:
					return LineStyle.Dot;
				case IndicatorLineStyles.DashDot:
					return LineStyle.DashDot;
				case IndicatorLineStyles.DashDotDot:
					return LineStyle.DashDotDot;
				default:
					return LineStyle.Solid;
			}
		}

		/// <summary>
		/// Maps each point shape to the marker of the same name; any unlisted shape becomes Bar.
		/// </summary>
		public static PointMarker ToSettings(this IndicatorPointShapes pointShape)
		{
			switch (pointShape)
			{
				case IndicatorPointShapes.Bar:
					return PointMarker.Bar;
				case IndicatorPointShapes.Cone:
					return PointMarker.Cone;
				case IndicatorPointShapes.InvertedCone:
					return PointMarker.InvertedCone;
				case IndicatorPointShapes.Sphere:
					return PointMarker.Sphere;
				case IndicatorPointShapes.Cross:
					return PointMarker.Cross;
				case IndicatorPointShapes.DiagonalCross:
					return PointMarker.DiagonalCross;
				case IndicatorPointShapes.LineCross:
					return PointMarker.LineCross;
				case IndicatorPointShapes.LineDiagonalCross:
					return PointMarker.LineDiagonalCross;
				case IndicatorPointShapes.Star:
					return PointMarker.Star;
				default:
					return PointMarker.Bar;
			}
		}

		/// <summary>
		/// Maps the three sizes by name; an unlisted size becomes Small.
		/// </summary>
		public static MarkerSize ToSettings(this IndicatorMarkerSizes markerSize)
		{
			switch (markerSize)
			{
				case IndicatorMarkerSizes.Small:
					return MarkerSize.Small;
				case IndicatorMarkerSizes.Medium:
					return MarkerSize.Medium;
				case IndicatorMarkerSizes.Large:
					return MarkerSize.Large;
				default:
					return MarkerSize.Small;
			}
		}
		#endregion
		#region Mapping from settings file format

		/// <summary>
		/// Rebuilds an in-memory indicator from its settings form, mirroring
		/// ToSettings(AlgoIndicator). No lock is taken, because the result is a new local object
		/// until it is returned.
		/// </summary>
		public static AlgoIndicator ToChartMdl(this Indicator indicator)
		{
			var result = new AlgoIndicator();

			// The current key format wins. The legacy key is converted only when PluginKeyV2 is
			// null, since that overload returns null for a null key. If both keys are null,
			// PluginKey stays null.
			result.PluginKey = indicator.PluginKeyV2.ToChartMdl() ?? indicator.PluginKey?.ToChartMdl();
			result.Name = indicator.Name;
			result.IndGuid = indicator.Guid;
			result.Copyright = indicator.Copyright;
			result.Description = indicator.Description;
			result.UiDisplayName = indicator.UiDisplayName;
			result.Error = indicator.Error;
			result.ShowInSeparateWindow = indicator.ShowInSeparateWindow;
			// Cast by numeric value, the reverse of the cast in ToSettings(AlgoIndicator).
			result.UpdateIndicatorType = (AlgoUpdateIndicatorTypes)indicator.UpdateIndicatorType;
			result.WindowId = indicator.WindowId;
			result.Parameters = ToChartMdl(indicator.Parameters);
			result.Inputs = ToChartMdl(indicator.Inputs);
			result.OutputLines = ToChartMdl(indicator.Lines);
			result.Levels = ToChartMdl(indicator.Levels);
			// This overload takes the result object. It runs after the lists are set and before
			// the window mappings are applied.
			indicator.ToChartMdl(result);
			// Passes the saved mappings through the list overload, which returns null when the
			// settings hold no mapping list.
			result.DrawableObjects.UpdateDrawablesWindowIdMappings(ToChartMdl(indicator.ShapeWindowMappings));

			return result;
		}

		/// <summary>
		/// Converts the legacy key format. For example, package "MyPkg" in the LocalRepository
		/// location gives PackageId "pkg/indicators/MyPkg". Any location other than LocalRepository
		/// is mapped to "bin".
		/// </summary>
		public static AlgoPluginKey ToChartMdl(this IndicatorPluginKey key)
		{
			if (key == null)
				return null;
			var repoPart = "";
			switch (key.PackageLocation)
			{
				case IndicatorRepositoryLocation.Embedded: repoPart = "bin"; break;
				case IndicatorRepositoryLocation.LocalRepository: repoPart = "indicators"; break;
				default: repoPart = "bin"; break;
			}

			return new AlgoPluginKey()
			{
				PackageId = "pkg/" + repoPart + "/" + key.PackageName,
				DescriptorId = key.Id,
			};
		}

		/// <summary>
		/// Copies both identifiers without rewriting them. A null key gives null, which
		/// ToChartMdl(Indicator) relies on to fall back to the legacy key.
		/// </summary>
		public static AlgoPluginKey ToChartMdl(this IndicatorPluginKeyV2 key)
		{
			if (key == null)
				return null;

			return new AlgoPluginKey
			{
				PackageId = key.PackageId,
				DescriptorId = key.DescriptorId,
			};
		}

		/// <summary>
		/// Each value goes through ConvertToString, so a double read from settings becomes an
		/// invariant-culture G17 string. For example, 14.0 becomes "14" and 0.1 becomes
		/// "0.10000000000000001"; a null value stays null.
		/// </summary>
		public static List<IndicatorParameterInfo> ToChartMdl(this List<IndicatorParameter> parameters)
		{
			var result = new List<IndicatorParameterInfo>();
			foreach (var parameter in parameters)
			{
				var converted = new IndicatorParameterInfo
				{
					Id = parameter.Id,
					Name = parameter.Name,
					DataType = parameter.DataType,
					Value = parameter.Value?.ConvertToString(),
					IsEnum = parameter.IsEnum,
					IsRequired = parameter.IsRequired,
					ErrorCode = parameter.MetadataError,
					FileFilters = parameter.FileFilters,
				};

				result.Add(converted);
			}
			return result;
		}

		/// <summary>
		/// Mirrors the settings conversion for inputs, storing MetadataError back as ErrorCode, one
		/// input per saved entry in order.
		/// </summary>
		public static List<IndicatorInputInfo> ToChartMdl(this List<IndicatorInput> inputs)
		{
			var result = new List<IndicatorInputInfo>();
			foreach (var input in inputs)
			{
				var converted = new IndicatorInputInfo
				{
					Id = input.Id,
					Name = input.Name,
					ErrorCode = input.MetadataError,
					DataSeriesBaseType = input.DataSeriesBaseType,
					Reduction = input.Reduction
				};

				result.Add(converted);
			}
			return result;
		}

		/// <summary>
		/// Maps each saved line's enums back through the ToChartMdl switches below, so a value
		/// those switches do not list loads as that switch's default.
		/// </summary>
		public static List<AlgoIndicatorLine> ToChartMdl(this List<IndicatorLine> sLines)
		{
			var result = new List<AlgoIndicatorLine>();
			foreach (var line in sLines)
			{
				var converted = new AlgoIndicatorLine
				{
					Id = line.Id,
					Name = line.Name,
					ErrorCode = line.ErrorCode,
					Type = line.Type.ToChartMdl(),
					Color = line.Color,
					Width = line.Width.ToChartMdl(),
					Style = line.Style.ToChartMdl(),
					PointShape = line.PointShape.ToChartMdl(),
					MarkerSize = line.MarkerSize.ToChartMdl(),
					WindowId = line.WindowId
				};

				result.Add(converted);
			}
			return result;
		}

		/// <summary>
		/// Loads levels in saved order, with width and style mapped back through the same switches
		/// as lines.
		/// </summary>
		public static List<AlgoIndicatorLevel> ToChartMdl(this List<IndicatorLevel> sLevels)
		{
			var result = new List<AlgoIndicatorLevel>();
			foreach (var level in sLevels)
			{
				var converted = new AlgoIndicatorLevel
				{
					Value = level.Value,
					Name = level.Name,
					Color = level.Color,
					Width = level.Width.ToChartMdl(),
					Style = level.Style.ToChartMdl(),
					WindowId = level.WindowId
				};
				result.Add(converted);
			}

			return result;
		}

		/// <summary>
		/// Null gives null. Otherwise each entry is keyed by its DefaultWindowId and wraps its
		/// TargetWindowId with a false flag; repeated DefaultWindowId values are handled by
		/// SafeToDictionary.
		/// </summary>
		public static Dictionary<int, DrawablesWindowIdMapping> ToChartMdl(this List<IndicatorWindowMapping> sMappings)
		{
			if (sMappings == null)
				return null;

			return sMappings.SafeToDictionary(m => m.DefaultWindowId, m => new DrawablesWindowIdMapping(m.TargetWindowId, false));
		}

		/// <summary>
		/// An unlisted saved type loads as Line.
		/// </summary>
		public static IndicatorLineTypes ToChartMdl(this SetType lineType)
		{
			switch (lineType)
			{
				case SetType.None:
					return IndicatorLineTypes.None;
				case SetType.Line:
					return IndicatorLineTypes.Line;
				case SetType.DiscontinuousLine:
					return IndicatorLineTypes.DiscontinuousLine;
				case SetType.Histogram:
					return IndicatorLineTypes.Histogram;
				case SetType.Symbols:
					return IndicatorLineTypes.Symbols;
				default:
					return IndicatorLineTypes.Line;
			}
		}

		/// <summary>
		/// An unlisted saved width loads as OnePixel.
		/// </summary>
		public static IndicatorLineWidths ToChartMdl(this LineWidth lineWidth)
		{
			switch (lineWidth)
			{
				case LineWidth.OnePixel:
					return IndicatorLineWidths.OnePixel;
				case LineWidth.TwoPixels:
					return IndicatorLineWidths.TwoPixels;
				case LineWidth.ThreePixels:
					return IndicatorLineWidths.ThreePixels;
				case LineWidth.FourPixels:
					return IndicatorLineWidths.FourPixels;
				case LineWidth.FivePixels:
					return IndicatorLineWidths.FivePixels;
				default:
					return IndicatorLineWidths.OnePixel;
			}
		}

		/// <summary>
		/// An unlisted saved style loads as Solid.
		/// </summary>
		public static IndicatorLineStyles ToChartMdl(this LineStyle lineStyle)
		{
			switch (lineStyle)
			{
				case LineStyle.Solid:
					return IndicatorLineStyles.Solid;
				case LineStyle.Dash:
					return IndicatorLineStyles.Dash;
				case LineStyle.Dot:
					return IndicatorLineStyles.Dot;
				case LineStyle.DashDot:
					return IndicatorLineStyles.DashDot;
				case LineStyle.DashDotDot:
					return IndicatorLineStyles.DashDotDot;
				default:
					return IndicatorLineStyles.Solid;
			}
		}

		/// <summary>
		/// Each marker maps to the point shape of the same name; an unlisted marker loads as Bar.
		/// </summary>
		public static IndicatorPointShapes ToChartMdl(this PointMarker symbolMarker)
		{
			switch (symbolMarker)
			{
				case PointMarker.Bar:
					return IndicatorPointShapes.Bar;
				case PointMarker.Cone:
					return IndicatorPointShapes.Cone;
				case PointMarker.InvertedCone:
					return IndicatorPointShapes.InvertedCone;
				case PointMarker.Sphere:
					return IndicatorPointShapes.Sphere;
				case PointMarker.Cross:
					return IndicatorPointShapes.Cross;
				case PointMarker.DiagonalCross:
					return IndicatorPointShapes.DiagonalCross;
				case PointMarker.LineCross:
					return IndicatorPointShapes.LineCross;
				case PointMarker.LineDiagonalCross:
					return IndicatorPointShapes.LineDiagonalCross;
				case PointMarker.Star:
					return IndicatorPointShapes.Star;
				default:
					return IndicatorPointShapes.Bar;
			}
		}

		/// <summary>
		/// An unlisted saved size loads as Small.
		/// </summary>
		public static IndicatorMarkerSizes ToChartMdl(this MarkerSize markerSize)
		{
			switch (markerSize)
			{
				case MarkerSize.Small:
					return IndicatorMarkerSizes.Small;
				case MarkerSize.Medium:
					return IndicatorMarkerSizes.Medium;
				case MarkerSize.Large:
					return IndicatorMarkerSizes.Large;
				default:
					return IndicatorMarkerSizes.Small;
			}
		}
		#endregion

		/// <summary>
		/// Gives the System.Drawing dash style of the same name; an unlisted style draws Solid.
		/// </summary>
		public static DashStyle ToSystemDrawingDashStyle(this IndicatorLineStyles lineStyle)
		{
			switch (lineStyle)
			{
				case IndicatorLineStyles.Solid:
					return DashStyle.Solid;
				case IndicatorLineStyles.Dash:
					return DashStyle.Dash;
				case IndicatorLineStyles.Dot:
					return DashStyle.Dot;
				case IndicatorLineStyles.DashDot:
					return DashStyle.DashDot;
				case IndicatorLineStyles.DashDotDot:
					return DashStyle.DashDotDot;
				default:
					return DashStyle.Solid;
			}
		}

		/// <summary>
		/// Maps each listed time frame to the bar period of the same span, with MN becoming MN1 and
		/// Ticks becoming UNDEF. Unlike most switches here, an unlisted value throws instead of
		/// falling back, so callers must be ready for the exception.
		/// </summary>
		public static BarPeriod ToBarPeriod(this ZalraVo.Algo.Api.TimeFrames timeFrames)
		{
			switch (timeFrames)
			{
				case ZalraVo.Algo.Api.TimeFrames.MN:
					return BarPeriod.MN1;
				case ZalraVo.Algo.Api.TimeFrames.W1:
					return BarPeriod.W1;
				case ZalraVo.Algo.Api.TimeFrames.D1:
					return BarPeriod.D1;
				case ZalraVo.Algo.Api.TimeFrames.H4:
					return BarPeriod.H4;
				case ZalraVo.Algo.Api.TimeFrames.H1:
					return BarPeriod.H1;
				case ZalraVo.Algo.Api.TimeFrames.M30:
					return BarPeriod.M30;
				case ZalraVo.Algo.Api.TimeFrames.M15:
					return BarPeriod.M15;
				case ZalraVo.Algo.Api.TimeFrames.M5:
					return BarPeriod.M5;
				case ZalraVo.Algo.Api.TimeFrames.M1:
					return BarPeriod.M1;
				case ZalraVo.Algo.Api.TimeFrames.S10:
					return BarPeriod.S10;
				case ZalraVo.Algo.Api.TimeFrames.Ticks:
					return BarPeriod.UNDEF;
				default:
					throw new Exception($"Can't convert {timeFrames} to the BarPeriod");
			}
		}

		/// <summary>
		/// Starts from Bid and changes only for Ask, so any other market side gives Bid.
		/// </summary>
		public static PriceType ToPriceType(this MarketSide type)
		{
			var pType = PriceType.Bid;
			if (type == MarketSide.Bid)
				pType = PriceType.Bid;
			if (type == MarketSide.Ask)
				pType = PriceType.Ask;
			return pType;
		}

		/// <summary>
		/// The reverse of ToBarPeriod: UNDEF gives Ticks and MN1 gives MN1. An unlisted period does
		/// not throw here but falls back to H1.
		/// </summary>
		public static AlgoTimeframe ToTimeFrames(this BarPeriod barPeriod)
		{
			switch (barPeriod)
			{
				case BarPeriod.UNDEF:
					return AlgoTimeframe.Ticks;
				case BarPeriod.S10:
					return AlgoTimeframe.S10;
				case BarPeriod.M1:
					return AlgoTimeframe.M1;
				case BarPeriod.M5:
					return AlgoTimeframe.M5;
				case BarPeriod.M15:
					return AlgoTimeframe.M15;
				case BarPeriod.M30:
					return AlgoTimeframe.M30;
				case BarPeriod.H1:
					return AlgoTimeframe.H1;
				case BarPeriod.H4:
					return AlgoTimeframe.H4;
				case BarPeriod.D1:
					return AlgoTimeframe.D1;
				case BarPeriod.W1:
					return AlgoTimeframe.W1;
				case BarPeriod.MN1:
					return AlgoTimeframe.MN1;
				default:
					return AlgoTimeframe.H1;
			}
		}

		/// <summary>
		/// Average and any other unlisted price type map to Bid.
		/// </summary>
		public static MarketSide ToAlgoMarketSide(this ChartPriceType priceType)
		{
			switch (priceType)
			{
				case ChartPriceType.Bid:
					return MarketSide.Bid;
				case ChartPriceType.Ask:
					return MarketSide.Ask;
				default:
					return MarketSide.Bid;
			}
		}

		/// <summary>
		/// As in ToAlgoMarketSide, Average and any other unlisted value give Bid.
		/// </summary>
		public static PriceType ToPriceType(this ChartPriceType priceType)
		{
			switch (priceType)
			{
				case ChartPriceType.Bid:
					return PriceType.Bid;
				case ChartPriceType.Ask:
					return PriceType.Ask;
				default:
					return PriceType.Bid;
			}
		}

		/// <summary>
		/// Average gives "Average". Any other price type falls back to "Bid".
		/// </summary>
		public static string GetBarToBarMappingName(this ChartPriceType priceType)
		{
			switch (priceType)
			{
				case ChartPriceType.Ask:
					return "Ask";
				case ChartPriceType.Bid:
					return "Bid";
				case ChartPriceType.Average:
					return "Average";
				default:
					return "Bid";
			}
		}

		/// <summary>
		/// Joins the bar mapping name and the reduction with a dot: Ask and "Close" give
		/// "Ask.Close". GetSecondaryReductionName reads the part after the dot back out.
		/// </summary>
		public static string GetBarToDoubleMappingName(this ChartPriceType priceType, string secondaryReductionName)
		{
			return $"{GetBarToBarMappingName(priceType)}.{secondaryReductionName}";
		}

		/// <summary>
		/// Returns the second dot-separated part, trimmed. "Bid.Close" gives "Close", "Bid" gives
		/// an empty string, and "A.B.C" gives "B", so only the text between the first and second
		/// dots is returned.
		/// </summary>
		public static string GetSecondaryReductionName(this string mappingName)
		{
			if (string.IsNullOrEmpty(mappingName))
				return string.Empty;

			var mappingParts = mappingName.Split('.');
			if (mappingParts.Length > 1)
				return mappingParts[1].Trim();

			return string.Empty;
		}

		/// <summary>
		/// Each listed icon gets its own chart shape. Square and any unlisted icon fall back to
		/// Bar.
		/// </summary>
		public static PointShape ToChartPointShape(this AlgoMarkerInconType icon)
		{
			switch (icon)
			{
				case AlgoMarkerInconType.Circle:
					return PointShape.Sphere;
				case AlgoMarkerInconType.UpTriangle:
					return PointShape.Pyramid;
				case AlgoMarkerInconType.DownTriangle:
					return PointShape.InvertedPyramid;
				case AlgoMarkerInconType.UpArrow:
					return PointShape.Cone;
				case AlgoMarkerInconType.DownArrow:
					return PointShape.InvertedCone;
				case AlgoMarkerInconType.Diamond:
					return PointShape.Star;
				case AlgoMarkerInconType.Square:
					return PointShape.Bar;
				default:
					return PointShape.Bar;
			}
		}

		/// <summary>
		/// Joins category and display name with a slash. A null descriptor gives "/", because both
		/// null-conditional parts are null and string concatenation treats null as empty.
		/// </summary>
		public static string GetOldDisplayName(this AlgoPluginDescriptor descriptor)
		{
			return descriptor?.Category + "/" + descriptor?.DisplayName;
		}

		/// <summary>
		/// Maps an old indicator name to its current one. A name not in the table is returned
		/// unchanged by MapIndicatorName.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> _indicatorNameMapping = new Dictionary<string, string>
		{
			{ "AT&CF Method/Range Bound Channel Index", "AT&CF Method/Range Bound Channel Index Avg"},
		};

		/// <summary>
		/// Returns the mapped name when the table holds the input, and the input itself otherwise.
		/// The name must not be null, because a dictionary lookup with a null key throws
		/// ArgumentNullException.
		/// </summary>
		public static string MapIndicatorName(string indicatorName)
		{
			if (_indicatorNameMapping.ContainsKey(indicatorName))
				return _indicatorNameMapping[indicatorName];
			return indicatorName;
		}

		/// <summary>
		/// DataType is resolved with Type.GetType without throwing. Doubles are converted with the
		/// invariant culture, matching ConvertToString, and other types with the current UI
		/// culture. When the type is unknown, the conversion fails, or it yields null,
		/// the raw Value is returned instead. A null parameter gives null.
		/// </summary>
		public static object GetValueConverted(this IndicatorParameterInfo parameter)
		{
			object convertedVal = null;
			if (parameter != null && !string.IsNullOrEmpty(parameter.DataType))
			{
				var type = Type.GetType(parameter.DataType, false);
				if (type != null)
				{
					try
					{
						// A double written by ConvertToString as "1.5" parses back as 1.5 even
						// when the UI culture uses a comma as the decimal separator, because
						// doubles use the invariant culture here.
						convertedVal = parameter.Value == null ? null : Convert.ChangeType(parameter.Value, type, type == typeof(double) ? CultureInfo.InvariantCulture : CultureInfo.CurrentUICulture);
					}
					catch (Exception) { }
				}
			}
			return convertedVal ?? parameter?.Value;
		}

		/// <summary>
		/// Converts with the current UI culture and returns default(T) on any failure. For example,
		/// "abc" to int gives 0, and so does null to int, since Convert.ChangeType throws for a
		/// null value type and the catch swallows it.
		/// </summary>
		public static T GetValueConverted<T>(this object value)
		{
			try
			{
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentUICulture);
			}
			catch (Exception) { }

			return default(T);
		}

		/// <summary>
		/// Produces the string form stored in settings. Doubles use G17 with the invariant culture,
		/// which has enough digits to parse back to the same double: 0.1 gives
		/// "0.10000000000000001". Strings pass through, null stays null, and other values use
		/// ToString.
		/// </summary>
		public static string ConvertToString(this object value)
		{
			if (value == null)
				return null;

			if (value is double)
				return ((double)value).ToString("G17", CultureInfo.InvariantCulture);
			else if (value is string)
				return (string)value;
			else
				return value.ToString();
		}

		/// <summary>
		/// Treats null and empty text as a valid absent value, returning true with a null result.
		/// Only text that int.TryParse rejects, such as "12a", returns false.
		/// </summary>
		public static bool TryParseNullableInt(this string strValue, out int? value)
		{
			if (string.IsNullOrEmpty(strValue))
			{
				value = null;
				return true;
			}

			if (int.TryParse(strValue, out int intValue))
			{
				value = intValue;
				return true;
			}
			else
			{
				value = null;
				return false;
			}
		}

		/// <summary>
		/// Empty text is a valid null, as in TryParseNullableInt. Invariant parsing is tried first,
		/// so "1.5" always reads as 1.5. Only if that fails is the current culture tried with
		/// thousands separators allowed; under a culture with a comma decimal separator this reads
		/// "1,5" as 1.5.
		/// </summary>
		public static bool TryParseNullableDouble(this string strValue, out double? value)
		{
			if (string.IsNullOrEmpty(strValue))
			{
				value = null;
				return true;
			}

			if (double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue))
			{
				value = doubleValue;
				return true;
			}
			else if (double.TryParse(strValue, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.CurrentInfo, out doubleValue))
			{
				value = doubleValue;
				return true;
			}
			else
			{
				value = null;
				return false;
			}
		}

		/// <summary>
		/// Builds a chart series name from the indicator name prefix, the indicator guid and the
		/// output id, in that order, joined by the indicator name separator.
		/// </summary>
		public static string GetIndicatorSeriesName(string indicatorGuid, string outputId)
		{
			return String.Join(AlgoIndicator.IndicatorNameSeparator, AlgoIndicator.IndicatorNamePrefix, indicatorGuid, outputId);
		}

		/// <summary>
		/// Copies the guid and the activation flag, maps the condition through
		/// ToLocalIndicatorConditions, and casts the condition price explicitly to double.
		/// </summary>
		public static LocalIndicatorAlert ToLocalIndicatorAlert(this Alert alert)
        {
			return new LocalIndicatorAlert
            {
				Guid = alert.AlertGuid,
				Condition = alert.Condition.ToLocalIndicatorConditions(),
				Value = (double)alert.ConditionPrice,
				IsEnableAndNotActivated = alert.IsEnableAndNotActivated
			};
        }

		/// <summary>
		/// Drops the Bid prefix from each listed condition, so BidEqualsOrHigherThan gives
		/// EqualsOrHigherThan. Any unlisted condition becomes LowerThan.
		/// </summary>
		private static LocalIndicatorConditions ToLocalIndicatorConditions(this AlertConditions alertCondition)
        {
            switch (alertCondition)
            {
				case AlertConditions.BidLowerThan:
					return LocalIndicatorConditions.LowerThan;
				case AlertConditions.BidEqualsOrLowerThan:
					return LocalIndicatorConditions.EqualsOrLowerThan;
				case AlertConditions.BidHigherThan:
					return LocalIndicatorConditions.HigherThan;
				case AlertConditions.BidEqualsOrHigherThan:
					return LocalIndicatorConditions.EqualsOrHigherThan;
				default:
					return LocalIndicatorConditions.LowerThan;
			}
        }

		/// <summary>
		/// DashDot and DashDotDot both become LinesDots, and LinesDots maps back to DashDot in
		/// ToChartLineStyle. So DashDotDot does not survive a round trip.
		/// </summary>
		public static AlgoLineStyle ToAlgoLineStyle(this IndicatorLineStyles style)
		{
			switch (style)
			{
				case IndicatorLineStyles.Solid:
					return AlgoLineStyle.Solid;
				case IndicatorLineStyles.Dash:
					return AlgoLineStyle.Lines;
				case IndicatorLineStyles.Dot:
					return AlgoLineStyle.Dots;
				case IndicatorLineStyles.DashDot:
					return AlgoLineStyle.LinesDots;
				case IndicatorLineStyles.DashDotDot:
					return AlgoLineStyle.LinesDots;
				default:
					return AlgoLineStyle.Solid;

			}
		}

		/// <summary>
		/// Maps the three sizes by name; an unlisted size gives Small.
		/// </summary>
		public static AlgoMarkerSize ToAlgoMarkerSize(this IndicatorMarkerSizes style)
		{
			switch (style)
			{
				case IndicatorMarkerSizes.Small:
					return AlgoMarkerSize.Small;
				case IndicatorMarkerSizes.Medium:
					return AlgoMarkerSize.Medium;
				case IndicatorMarkerSizes.Large:
					return AlgoMarkerSize.Large;
				default:
					return AlgoMarkerSize.Small;

			}
		}

		/// <summary>
		/// Gives the chart line pattern of the same name; an unlisted style draws Solid.
		/// </summary>
		public static LinePattern ToChartLineStyle(this IndicatorLineStyles style)
		{
			switch (style)
			{
				case IndicatorLineStyles.Solid:
					return LinePattern.Solid;
				case IndicatorLineStyles.Dash:
					return LinePattern.Dash;
				case IndicatorLineStyles.Dot:
					return LinePattern.Dot;
				case IndicatorLineStyles.DashDot:
					return LinePattern.DashDot;
				case IndicatorLineStyles.DashDotDot:
					return LinePattern.DashDotDot;
				default:
					return LinePattern.Solid;
			}
		}

		/// <summary>
		/// Each point shape maps to the chart shape of the same name; an unlisted shape becomes
		/// Bar.
		/// </summary>
		public static PointShape ToChartPointShape(this IndicatorPointShapes pointShape)
		{
			switch (pointShape)
			{
				case IndicatorPointShapes.Bar:
					return PointShape.Bar;
				case IndicatorPointShapes.Cone:
					return PointShape.Cone;
				case IndicatorPointShapes.InvertedCone:
					return PointShape.InvertedCone;
				case IndicatorPointShapes.Sphere:
					return PointShape.Sphere;
				case IndicatorPointShapes.Cross:
					return PointShape.Cross;
				case IndicatorPointShapes.DiagonalCross:
					return PointShape.DiagonalCross;
				case IndicatorPointShapes.LineCross:
					return PointShape.LineCross;
				case IndicatorPointShapes.LineDiagonalCross:
					return PointShape.LineDiagonalCross;
				case IndicatorPointShapes.Star:
					return PointShape.Star;
				default:
					return PointShape.Bar;
			}
		}

		/// <summary>
		/// Swaps the alpha byte between fully opaque and fully transparent and leaves the color
		/// bytes alone. For example, 0xFF102030 becomes 0x00102030 and 0x00102030 becomes
		/// 0xFF102030.
		/// </summary>
		public static ZalraVo.Algo.Api.Colors ToAlgoApiColor(this uint argbColor)
		{
			Span<uint> colorSpan = stackalloc[] { argbColor };
            // MemoryMarshal.Cast reinterprets the same four bytes in memory order, so writes
            // through byteSpan change colorSpan[0] in place. On little-endian hardware, index 3 is
            // the most significant byte, the A of an ARGB value.
            var byteSpan = MemoryMarshal.Cast<uint, byte>(colorSpan);

            // Only the two extreme alpha values are swapped; a partial alpha such as 0x80 in
            // 0x80102030 passes through unchanged.
            if (byteSpan[3] == 0xff)
            {
                byteSpan[3] = 0x00;
            }
            else if (byteSpan[3] == 0x00)
            {
                byteSpan[3] = 0xff;
            }

			// The adjusted value is cast by number straight to the API color type.
			return (ZalraVo.Algo.Api.Colors)colorSpan[0];
		}

		/// <summary>
		/// A null color gives Red. A color that equals the API's Transparent value after the alpha
		/// swap becomes WPF transparent; any other color goes through ToWindowsColor. An exception
		/// thrown along the way also yields Red.
		/// </summary>
		public static System.Windows.Media.Color ToChartColor(this uint? algoColor)
		{
			try
			{
				if (algoColor != null)
				{
					if (algoColor.Value.ToAlgoApiColor() == ZalraVo.Algo.Api.Colors.Transparent)
					{
						return System.Windows.Media.Colors.Transparent;
					}
					else
					{
						return algoColor.Value.ToWindowsColor();
					}
				}
			}
			catch (Exception)
			{ }

			return System.Windows.Media.Colors.Red;
		}

		/// <summary>
		/// Truncates toward zero and clamps to the OnePixel to FivePixels range before casting. For
		/// example, 2.9 gives the enum value 2, 0.4 gives OnePixel and 7.0 gives FivePixels.
		/// </summary>
		public static IndicatorLineWidths ToChartLineWidths(this double algoThickness)
		{
			var width = (int)algoThickness;
			if (width < 1)
				width = (int)IndicatorLineWidths.OnePixel;
			else if (width > 5)
				width = (int)IndicatorLineWidths.FivePixels;
			return (IndicatorLineWidths)width;
		}

		/// <summary>
		/// Dots, DotsRare and DotsVeryRare all collapse to Dot, so the original algorithm style cannot be
		/// recovered from the result.
		/// </summary>
		public static IndicatorLineStyles ToChartLineStyle(this AlgoLineStyle algoLineStyle)
		{
			switch (algoLineStyle)
			{
				case AlgoLineStyle.Solid:
					return IndicatorLineStyles.Solid;
				case AlgoLineStyle.Dots:
				case AlgoLineStyle.DotsRare:
				case AlgoLineStyle.DotsVeryRare:
					return IndicatorLineStyles.Dot;
				case AlgoLineStyle.LinesDots:
					return IndicatorLineStyles.DashDot;
				case AlgoLineStyle.Lines:
					return IndicatorLineStyles.Dash;
				default:
					return IndicatorLineStyles.Solid;
			}
		}


		/// <summary>
		/// An invisible plot always maps to None, whatever its type. Visible plots map by kind,
		/// with Points becoming Symbols and unlisted kinds becoming Line.
		/// </summary>
		public static IndicatorLineTypes ToChartPlotType(this AlgoPlotType algoPlotType, bool isVisible)
		{
			if (!isVisible)
				return IndicatorLineTypes.None;
			else
				switch (algoPlotType)
				{
					case AlgoPlotType.Line:
						return IndicatorLineTypes.Line;
					case AlgoPlotType.Histogram:
						return IndicatorLineTypes.Histogram;
					case AlgoPlotType.Points:
						return IndicatorLineTypes.Symbols;
					case AlgoPlotType.DiscontinuousLine:
						return IndicatorLineTypes.DiscontinuousLine;
					default:
						return IndicatorLineTypes.Line;
				}
		}

		/// <summary>
		/// The inverse of ToAlgoMarkerSize; an unlisted size gives Small.
		/// </summary>
		public static IndicatorMarkerSizes ToIndicatorMarkerSize(this AlgoMarkerSize style)
		{
			switch (style)
			{
				case AlgoMarkerSize.Small:
					return IndicatorMarkerSizes.Small;
				case AlgoMarkerSize.Medium:
					return IndicatorMarkerSizes.Medium;
				case AlgoMarkerSize.Large:
					return IndicatorMarkerSizes.Large;
				default:
					return IndicatorMarkerSizes.Small;

			}
		}

		/// <summary>
		/// Returns 4 for Small, 8 for Medium and 12 for Large as a float, and 4 for anything else.
		/// </summary>
		public static float ToChartMarkerSize(this IndicatorMarkerSizes algoMarkerSize)
		{
			switch (algoMarkerSize)
			{
				case IndicatorMarkerSizes.Small:
					return 4.0f;
				case IndicatorMarkerSizes.Medium:
					return 8.0f;
				case IndicatorMarkerSizes.Large:
					return 12.0f;
				default:
					return 4.0f;
			}
		}

		/// <summary>
		/// Overlay is window 0 and WindowN is window N, for N from 1 to 4. An unlisted target falls
		/// back to 0, the overlay.
		/// </summary>
		public static int ToOutputWindowId(this AlgoOutputTarget target)
		{
			switch (target)
			{
				case AlgoOutputTarget.Overlay:
					return 0;
				case AlgoOutputTarget.Window1:
					return 1;
				case AlgoOutputTarget.Window2:
					return 2;
				case AlgoOutputTarget.Window3:
					return 3;
				case AlgoOutputTarget.Window4:
					return 4;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Builds the chart shape for one drawable object. It returns null for a null input, for a
		/// type with no case, and for a failure before the shape is assigned. Each case reads the
		/// property group its type uses (line, text, shape, control, symbol or bitmap) and fills
		/// anchor times and prices only when enough anchors exist. Common properties are then
		/// copied onto any shape produced. barPeriod decides whether anchor times are shifted to
		/// the trade time kind.
		/// </summary>
		public static ShapeBase ToChartShape(this DrawableObjectInfo algoShape, BarPeriod barPeriod, StockChartDataModel stockChartDataModel)
		{
			if (algoShape == null)
				return null;

			ShapeBase resultShape = null;
			// The catch swallows every exception. A throw while the object is being built leaves
			// resultShape null. A throw after it is assigned, for example in Recalculate or in the
			// decimal cast of a level, returns the partly filled shape without the common
			// properties set after the switch.
			try
			{
				switch (algoShape.Type)
				{
					case ObjectType.VerticalLine:
						resultShape = new ShapeVerticalLine
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
						};
						// Anchor counts are checked before indexing. A drawable with too few
						// anchors still yields a shape, but its points keep the defaults of the
						// shape class.
						if (algoShape.Anchors.Count > 0)
							((ShapeVerticalLine)resultShape).Time = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
						break;
					case ObjectType.HorizontalLine:
						resultShape = new ShapeHorizontalLine
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
						};
						if (algoShape.Anchors.Count > 0)
							((ShapeHorizontalLine)resultShape).Value = algoShape.Anchors[0].Price;
						break;
					case ObjectType.TrendLine:
						// A trend line with an angle becomes the angle-based shape; without one it
						// becomes the two-point trend line.
						if (algoShape.SpecialProps?.Angle != null)
						{
							var trendShape = new ShapeTrendlineByAngle
							{
								Color = ToShapeColor(algoShape.LineProps.ColorArgb),
								Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
								Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
								IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
								Angle = (double)algoShape.SpecialProps.Angle,
							};
							if (algoShape.Anchors.Count > 1)
							{
								trendShape.Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
								trendShape.Value[0] = algoShape.Anchors[0].Price;
								trendShape.Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
								trendShape.Value[1] = algoShape.Anchors[1].Price;
							}
							// Only the angle-based trend line gets this flag; no other case sets
							// it.
							trendShape.IsDefinedInIndicator = true;
							resultShape = trendShape;
						}
						else
						{
							var trendShape = new ShapeTrendline
							{
								Color = ToShapeColor(algoShape.LineProps.ColorArgb),
								Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
								Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
								IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
							};
							if (algoShape.Anchors.Count > 1)
							{
								trendShape.Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
								trendShape.Value[0] = algoShape.Anchors[0].Price;
								trendShape.Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
								trendShape.Value[1] = algoShape.Anchors[1].Price;
							}
							resultShape = trendShape;
						}
						break;
					case ObjectType.TextLabel:
						// Text labels are placed by the control X and Y and a corner anchor, not
						// by time and price anchors. A missing angle gives 0.
						resultShape = new ShapeTextLabel
						{
							X = algoShape.ControlProps.X,
							Y = algoShape.ControlProps.Y,
							Text = algoShape.TextProps.Content,
							Color = ToShapeColor(algoShape.TextProps.ColorArgb),
							FontSize = (float)algoShape.TextProps.FontSize,
							FontFamilyName = algoShape.TextProps.FontFamily,
							Anchor = ToChartShapeAnchor(algoShape.ControlProps.ZeroPosition),
							Angle = algoShape.SpecialProps?.Angle ?? 0,
							ActivePointPosition = ToChartShapeActivePointPosition(algoShape.SpecialProps.AnchorPosition),
						};
						break;
					case ObjectType.Text:
						// Plain text is placed at a time and a price, using only the first anchor.
						resultShape = new ShapeText
						{
							Text = algoShape.TextProps.Content,
							Color = ToShapeColor(algoShape.TextProps.ColorArgb),
							FontSize = (float)algoShape.TextProps.FontSize,
							FontFamilyName = algoShape.TextProps.FontFamily,
							Angle = algoShape.SpecialProps?.Angle ?? 0,
							ActivePointPosition = ToChartShapeActivePointPosition(algoShape.SpecialProps.AnchorPosition),
						};
						if (algoShape.Anchors.Count > 0)
						{
							((ShapeText)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeText)resultShape).Value[0] = algoShape.Anchors[0].Price;
						}
						break;
					case ObjectType.Rectangle:
						// Rectangles, ellipses and triangles take their outline from the
						// ShapeProps border values instead of LineProps, and pass IsBackground on
						// as IsDrawAsBackground.
						resultShape = new ShapeRectangle
						{
							Color = ToShapeColor(algoShape.ShapeProps.BorderColorArgb),
							Style = ToChartShapeLineStyle(algoShape.ShapeProps.BorderStyle),
							Width = ToChartShapeLineWidths(algoShape.ShapeProps.BorderThickness),
							IsDrawAsBackground = algoShape.IsBackground,
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeRectangle)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeRectangle)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeRectangle)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeRectangle)resultShape).Value[1] = algoShape.Anchors[1].Price;
						}
						break;
					case ObjectType.Ellipse:
						// A missing ellipse scale falls back to ShapeEllipse.DefaultScale.
						resultShape = new ShapeEllipse
						{
							Color = ToShapeColor(algoShape.ShapeProps.BorderColorArgb),
							Style = ToChartShapeLineStyle(algoShape.ShapeProps.BorderStyle),
							Width = ToChartShapeLineWidths(algoShape.ShapeProps.BorderThickness),
							IsDrawAsBackground = algoShape.IsBackground,
							Scale = algoShape.SpecialProps.Scale ?? ShapeEllipse.DefaultScale,
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeEllipse)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeEllipse)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeEllipse)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeEllipse)resultShape).Value[1] = algoShape.Anchors[1].Price;
						}
						break;
					case ObjectType.Triangle:
						resultShape = new ShapeTriangle
						{
							Color = ToShapeColor(algoShape.ShapeProps.BorderColorArgb),
							Style = ToChartShapeLineStyle(algoShape.ShapeProps.BorderStyle),
							Width = ToChartShapeLineWidths(algoShape.ShapeProps.BorderThickness),
							IsDrawAsBackground = algoShape.IsBackground,
						};
						// Triangles need three anchors; with fewer, none of the points are set.
						if (algoShape.Anchors.Count > 2)
						{
							((ShapeTriangle)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeTriangle)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeTriangle)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeTriangle)resultShape).Value[1] = algoShape.Anchors[1].Price;
							((ShapeTriangle)resultShape).Time[2] = ToShapeTime(algoShape.Anchors[2].Time, barPeriod);
							((ShapeTriangle)resultShape).Value[2] = algoShape.Anchors[2].Price;
						}
						break;
					case ObjectType.LinRegChannel:
						// Regression and deviation channels take only the anchor times, not the
						// prices. The times are put in ascending order before Recalculate, which
						// receives stockChartDataModel; these two cases are the only users of that
						// parameter.
						resultShape = new ShapeLinearRegressionChannel
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
							IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeLinearRegressionChannel)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeLinearRegressionChannel)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeLinearRegressionChannel)resultShape).ArrangeTimeFromMinToMax();
							((ShapeLinearRegressionChannel)resultShape).Recalculate(stockChartDataModel);
						}
						break;
					case ObjectType.StdDevChannel:
						// A missing deviation count defaults to 1.0.
						resultShape = new ShapeStandardDeviationChannel
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
							IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
							Deviations = algoShape.SpecialProps.Deviation ?? 1.0,
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeStandardDeviationChannel)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeStandardDeviationChannel)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeStandardDeviationChannel)resultShape).ArrangeTimeFromMinToMax();
							((ShapeStandardDeviationChannel)resultShape).Recalculate(stockChartDataModel);
						}
						break;
					case ObjectType.EquidistantChannel:
						resultShape = new ShapeEquidistantChannel
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
							IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
						};
						// Equidistant, Fibonacci channel, expansion and pitchfork shapes need
						// three anchors before any point is set.
						if (algoShape.Anchors.Count > 2)
						{
							((ShapeEquidistantChannel)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeEquidistantChannel)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeEquidistantChannel)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeEquidistantChannel)resultShape).Value[1] = algoShape.Anchors[1].Price;
							((ShapeEquidistantChannel)resultShape).Time[2] = ToShapeTime(algoShape.Anchors[2].Time, barPeriod);
							((ShapeEquidistantChannel)resultShape).Value[2] = algoShape.Anchors[2].Price;
						}
						break;
					case ObjectType.FiboChannel:
						resultShape = new ShapeFibonacciChannel
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
							IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
						};
						if (algoShape.Anchors.Count > 2)
						{
							((ShapeFibonacciChannel)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeFibonacciChannel)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeFibonacciChannel)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeFibonacciChannel)resultShape).Value[1] = algoShape.Anchors[1].Price;
							((ShapeFibonacciChannel)resultShape).Time[2] = ToShapeTime(algoShape.Anchors[2].Time, barPeriod);
							((ShapeFibonacciChannel)resultShape).Value[2] = algoShape.Anchors[2].Price;
						}
						// Levels are copied after the anchors, however many anchors there were.
						// CopyLevelsToChartShape does nothing when there are no levels.
						CopyLevelsToChartShape(algoShape.Levels, (ShapeFibonacciChannel)resultShape);
						break;
					case ObjectType.GannLine:
						resultShape = new ShapeGannLine
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
							IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
						};
						// The Gann line, fan and grid use the first anchor's time and price but
						// only the second anchor's time. They set Scale only when both anchors
						// exist, and all three fall back to ShapeGannLine.DefaultScale when the
						// scale is missing.
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeGannLine)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeGannLine)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeGannLine)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeGannLine)resultShape).Scale = algoShape.SpecialProps?.Scale ?? ShapeGannLine.DefaultScale;
						}
						break;
					case ObjectType.GannFan:
						resultShape = new ShapeGannFan
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
							IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeGannFan)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeGannFan)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeGannFan)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeGannFan)resultShape).Scale = algoShape.SpecialProps?.Scale ?? ShapeGannLine.DefaultScale;
						}
						break;
					case ObjectType.GannGrid:
						resultShape = new ShapeGannGrid
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeGannGrid)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeGannGrid)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeGannGrid)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeGannGrid)resultShape).Scale = algoShape.SpecialProps.Scale ?? ShapeGannLine.DefaultScale;
						}
						break;
					case ObjectType.FiboRetracement:
						resultShape = new ShapeFibonacciRetracement
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
							IsRaw = algoShape.SpecialProps.RayMode != LineRayMode.Ray,
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeFibonacciRetracement)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeFibonacciRetracement)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeFibonacciRetracement)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeFibonacciRetracement)resultShape).Value[1] = algoShape.Anchors[1].Price;
						}
						CopyLevelsToChartShape(algoShape.Levels, (ShapeFibonacciRetracement)resultShape);
						break;
					case ObjectType.FiboTimeZones:
						resultShape = new ShapeFibonacciTimeZones
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeFibonacciTimeZones)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeFibonacciTimeZones)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeFibonacciTimeZones)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeFibonacciTimeZones)resultShape).Value[1] = algoShape.Anchors[1].Price;
						}
						CopyLevelsToChartShape(algoShape.Levels, (ShapeFibonacciTimeZones)resultShape);
						break;
					case ObjectType.FiboFan:
						resultShape = new ShapeFibonacciFan
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeFibonacciFan)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeFibonacciFan)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeFibonacciFan)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeFibonacciFan)resultShape).Value[1] = algoShape.Anchors[1].Price;
						}
						CopyLevelsToChartShape(algoShape.Levels, (ShapeFibonacciFan)resultShape);
						break;
					case ObjectType.FiboArcs:
						// FiboArcs sets Scale in the initializer, so it applies even without
						// anchors, and it reads the full-ellipse flag from SpecialProps.
						resultShape = new ShapeFibonacciArcs
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
							Scale = algoShape.SpecialProps?.Scale ?? ShapeGannLine.DefaultScale,
							IsEllipse = algoShape.SpecialProps.FiboArcsFullEllipse,
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeFibonacciArcs)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeFibonacciArcs)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeFibonacciArcs)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeFibonacciArcs)resultShape).Value[1] = algoShape.Anchors[1].Price;
						}
						CopyLevelsToChartShape(algoShape.Levels, (ShapeFibonacciArcs)resultShape);
						break;
					case ObjectType.FiboProg:
						resultShape = new ShapeFibonacciExpansion
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
						};
						if (algoShape.Anchors.Count > 2)
						{
							((ShapeFibonacciExpansion)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeFibonacciExpansion)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeFibonacciExpansion)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeFibonacciExpansion)resultShape).Value[1] = algoShape.Anchors[1].Price;
							((ShapeFibonacciExpansion)resultShape).Time[2] = ToShapeTime(algoShape.Anchors[2].Time, barPeriod);
							((ShapeFibonacciExpansion)resultShape).Value[2] = algoShape.Anchors[2].Price;
						}
						CopyLevelsToChartShape(algoShape.Levels, (ShapeFibonacciExpansion)resultShape);
						break;
					case ObjectType.Symbol:
						// Symbol codes 5 and 6 become price labels, with 5 anchored at the left
						// and 6 at the right. Every other code becomes an arrow that carries the
						// code number as it is.
						if (algoShape.SymbolProps.Code == 5u ||
							algoShape.SymbolProps.Code == 6u)
						{
							// The symbol's size becomes the label's font size.
							resultShape = new ShapePriceLabel
							{
								PriceAnchor = algoShape.SymbolProps.Code == 5u
									? PriceLabelAnchorEnum.Left
									: PriceLabelAnchorEnum.Right,
								Color = ToShapeColor(algoShape.SymbolProps.ColorArgb),
								FontSize = (float)algoShape.SymbolProps.Size,
							};
							if (algoShape.Anchors.Count > 0)
							{
								((ShapePriceLabel)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
								((ShapePriceLabel)resultShape).Value[0] = algoShape.Anchors[0].Price;
							}
						}
						else
						{
							// The arrow stores the code as an int, together with the symbol's font
							// family, size and color.
							resultShape = new ShapeArrow
							{
								Color = ToShapeColor(algoShape.SymbolProps.ColorArgb),
								FontSize = (float)algoShape.SymbolProps.Size,
								Code = (int)algoShape.SymbolProps.Code,
								FontFamilyName = algoShape.SymbolProps.FontFamily
							};
							if (algoShape.Anchors.Count > 0)
							{
								((ShapeArrow)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
								((ShapeArrow)resultShape).Value[0] = algoShape.Anchors[0].Price;
							}
						}
						break;
					case ObjectType.IndicatorLevels:
						// Indicator levels carry no anchors or outline of their own. Only the
						// converted level list is set here, plus the common properties below.
						resultShape = new ShapeIndicatorLevels
						{
							Levels = GetIndicatorLevels(algoShape.Levels)
						};
						break;
					case ObjectType.CycleLines:
						resultShape = new ShapeCycleLines
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
						};
						if (algoShape.Anchors.Count > 1)
						{
							((ShapeCycleLines)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeCycleLines)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeCycleLines)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeCycleLines)resultShape).Value[1] = algoShape.Anchors[1].Price;
						}
						break;
					case ObjectType.Pitchfork:
						resultShape = new ShapeAndrewsPitchfork
						{
							Color = ToShapeColor(algoShape.LineProps.ColorArgb),
							Style = ToChartShapeLineStyle(algoShape.LineProps.Style),
							Width = ToChartShapeLineWidths(algoShape.LineProps.Thickness),
						};
						if (algoShape.Anchors.Count > 2)
						{
							((ShapeAndrewsPitchfork)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeAndrewsPitchfork)resultShape).Value[0] = algoShape.Anchors[0].Price;
							((ShapeAndrewsPitchfork)resultShape).Time[1] = ToShapeTime(algoShape.Anchors[1].Time, barPeriod);
							((ShapeAndrewsPitchfork)resultShape).Value[1] = algoShape.Anchors[1].Price;
							((ShapeAndrewsPitchfork)resultShape).Time[2] = ToShapeTime(algoShape.Anchors[2].Time, barPeriod);
							((ShapeAndrewsPitchfork)resultShape).Value[2] = algoShape.Anchors[2].Price;
						}
						break;
					case ObjectType.LabeledRectangle:
						// Labeled rectangles and text boxes are sized from the control's Width and
						// Height, truncated to int. If either is null, .Value throws and the catch
						// returns null.
						resultShape = new ShapeRectangleLabel
						{
							Rect = new System.Drawing.Rectangle(algoShape.ControlProps.X, algoShape.ControlProps.Y, (int)algoShape.ControlProps.Width.Value, (int)algoShape.ControlProps.Height.Value),
							Anchor = ToChartShapeAnchor(algoShape.ControlProps.ZeroPosition),
							BackColor = ToShapeColor(algoShape.ShapeProps.FillColorArgb),
							Color = ToShapeColor(algoShape.ShapeProps.BorderColorArgb),
							Width = ToChartShapeLineWidths(algoShape.ShapeProps.BorderThickness),
							Style = ToChartShapeLineStyle(algoShape.ShapeProps.BorderStyle),
						};
						break;
					case ObjectType.TextBox:
						resultShape = new ShapeTextBlock
						{
							Rect = new System.Drawing.Rectangle(algoShape.ControlProps.X, algoShape.ControlProps.Y, (int)algoShape.ControlProps.Width.Value, (int)algoShape.ControlProps.Height.Value),
							Anchor = ToChartShapeAnchor(algoShape.ControlProps.ZeroPosition),
							BackColor = ToShapeColor(algoShape.ShapeProps.FillColorArgb),
							Color = ToShapeColor(algoShape.ShapeProps.BorderColorArgb),
							Width = ToChartShapeLineWidths(algoShape.ShapeProps.BorderThickness),
							Style = ToChartShapeLineStyle(algoShape.ShapeProps.BorderStyle),
							Text = algoShape.TextProps.Content,
							TextColor = ToShapeColor(algoShape.TextProps.ColorArgb),
							FontSize = (float)algoShape.TextProps.FontSize,
							FontFamilyName = algoShape.TextProps.FontFamily,
						};
						break;
					case ObjectType.Bitmap:
						// Offsets are stored as absolute values, so an offset of -12 becomes 12.
						resultShape = new ShapeBitmap
						{
							FilePath = algoShape.BitmapProps.FilePath,
							BitmapWidth = algoShape.BitmapProps.Width,
							BitmapHeight = algoShape.BitmapProps.Height,
							OffsetX = (uint)Math.Abs(algoShape.BitmapProps.OffsetX),
							OffsetY = (uint)Math.Abs(algoShape.BitmapProps.OffsetY),
						};
						// When SpecialProps is null, the active point keeps its default.
						if (algoShape.SpecialProps != null)
							((ShapeBitmap)resultShape).ActivePointPosition = ToChartShapeActivePointPosition(algoShape.SpecialProps.AnchorPosition);
						if (algoShape.Anchors.Count > 0)
						{
							((ShapeBitmap)resultShape).Time[0] = ToShapeTime(algoShape.Anchors[0].Time, barPeriod);
							((ShapeBitmap)resultShape).Value[0] = algoShape.Anchors[0].Price;
						}
						break;
					case ObjectType.BitmapLabel:
						resultShape = new ShapeBitmapLabel
						{
							X = algoShape.ControlProps.X,
							Y = algoShape.ControlProps.Y,
							FilePath = algoShape.BitmapProps.FilePath,
							BitmapWidth = algoShape.BitmapProps.Width,
							BitmapHeight = algoShape.BitmapProps.Height,
							OffsetX = (uint)Math.Abs(algoShape.BitmapProps.OffsetX),
							OffsetY = (uint)Math.Abs(algoShape.BitmapProps.OffsetY),
						};
						if (algoShape.SpecialProps != null)
							((ShapeBitmapLabel)resultShape).ActivePointPosition = ToChartShapeActivePointPosition(algoShape.SpecialProps.AnchorPosition);
						if (algoShape.ControlProps != null)
							((ShapeBitmapLabel)resultShape).Anchor = ToChartShapeAnchor(algoShape.ControlProps.ZeroPosition);
						break;
					// These types produce no shape, so the method returns null for them, as it
					// does for any type without a case.
					case ObjectType.SquaredGrid:
					case ObjectType.Sarcophagus:
					case ObjectType.StarLines:
					case ObjectType.SineWave:
					case ObjectType.PriceChannel:
					case ObjectType.Spiral:
					case ObjectType.Cursor:
					case ObjectType.FiboCircl:
					case ObjectType.DisjointChannel:
					case ObjectType.Rhomb:
					case ObjectType.FiboSpiral:
					case ObjectType.ElliottCorrectionWave:
					case ObjectType.ElliottPentaTriangleWave:
					case ObjectType.ElliottImpulseWave:
					case ObjectType.Wave:
					case ObjectType.PolyLine:
					case ObjectType.CurveLine:
						break;
				}

				// Copies the common properties onto any produced shape: per-period visibility,
				// tooltip, name, z-order, and the target window, which is stored as both the
				// current and the default window id.
				if (resultShape != null)
				{
					CopyVisibilityByPeriodToChartShape(algoShape, resultShape);
					resultShape.ToolTip = algoShape.Tooltip;
					resultShape.Name = algoShape.Name;
					resultShape.WindowId = ToChartShapeWindowId(algoShape.TargetWindow);
					resultShape.DefaultWindowId = ToChartShapeWindowId(algoShape.TargetWindow);
					resultShape.ZIndex = algoShape.ZIndex;
				}
			}
			catch
			{
			}

			return resultShape;
		}

		/// <summary>
		/// Null gives Red. Otherwise the ARGB value goes through ToWindowsColor without the alpha
		/// swap that ToChartColor applies.
		/// </summary>
		private static System.Windows.Media.Color ToShapeColor(this uint? colorArgb)
		{
			if (colorArgb == null)
				return System.Windows.Media.Colors.Red;
			else
				return colorArgb.Value.ToWindowsColor();
		}
		/// <summary>
		/// The default tick value gives DateTime.MinValue. The time is shifted to the configured
		/// trade time kind only when the bar period requires it. A tick count out of DateTime's
		/// range leaves MinValue; if the time-zone conversion throws, the unadjusted time is kept.
		/// </summary>
		private static DateTime ToShapeTime(this UtcTicks algoTime, BarPeriod barPeriod)
		{
			var result = DateTime.MinValue;
			try
			{
				if (algoTime != UtcTicks.Default)
				{
					result = new DateTime(algoTime.Value);
					if (BarPerodOperations.IsTimezoneAdjustmentRequired(barPeriod))
						result = TimeCommon.UtcToTimeKind(result, Config.Instance.Trading.TradeTimeKind);
				}
			}
			catch{ }
			return result;
		}

		/// <summary>
		/// Sets each of the eleven period flags by testing that period's bit in the visibility mask
		/// with a bitwise AND. A mask with only the M1 and H1 bits set turns on IsM1Selected and
		/// IsH1Selected and turns every other flag off.
		/// </summary>
		public static void CopyVisibilityByPeriodToChartShape(DrawableObjectInfo algoShape, ShapeBase chartShape)
		{
			chartShape.IsS1Selected = ((int)ShapeVisibilityByPeriod.S1 & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.S1;
			chartShape.IsS10Selected = ((int)ShapeVisibilityByPeriod.S10 & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.S10;
			chartShape.IsM1Selected = ((int)ShapeVisibilityByPeriod.M1 & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.M1;
			chartShape.IsM5Selected = ((int)ShapeVisibilityByPeriod.M5 & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.M5;
			chartShape.IsM15Selected = ((int)ShapeVisibilityByPeriod.M15 & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.M15;
			chartShape.IsM30Selected = ((int)ShapeVisibilityByPeriod.M30 & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.M30;
			chartShape.IsH1Selected = ((int)ShapeVisibilityByPeriod.H1 & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.H1;
			chartShape.IsH4Selected = ((int)ShapeVisibilityByPeriod.H4 & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.H4;
			chartShape.IsDailySelected = ((int)ShapeVisibilityByPeriod.DAILY & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.DAILY;
			chartShape.IsWeeklySelected = ((int)ShapeVisibilityByPeriod.WEEKLY & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.WEEKLY;
			chartShape.IsMonthlySelected = ((int)ShapeVisibilityByPeriod.MONTHLY & (int)algoShape.VisibilityBitmask) == (int)ShapeVisibilityByPeriod.MONTHLY;
		}

		/// <summary>
		/// A null or empty level list leaves the shape's levels untouched. Otherwise the list is
		/// replaced, NaN values are skipped, and each value becomes a decimal level with its text
		/// as the description. The list-wide default color, width and style apply to every level. A
		/// value outside decimal's range, such as infinity, makes the cast throw.
		/// </summary>
		private static void CopyLevelsToChartShape(DrawableObjectLevelsList algoLevels, IFiboLevels chartShape)
		{
			if (algoLevels?.Count > 0)
			{
				chartShape.LstFiboLevels = new List<FiboLevel>(algoLevels.Count);
				foreach (var algoLevel in algoLevels.Levels)
				{
					if (!double.IsNaN(algoLevel.Value))
						chartShape.LstFiboLevels.Add(new FiboLevel() { Level = (decimal)algoLevel.Value, Description = algoLevel.Text });
				}
				chartShape.FiboLevelsColor = ToShapeColor(algoLevels.DefaultColorArgb);
				chartShape.FiboLevelWidth = ToChartShapeLineWidths(algoLevels.DefaultLineThickness);
				chartShape.FiboLevelStyle = ToChartShapeLineStyle(algoLevels.DefaultLineStyle);
			}
		}

		/// <summary>
		/// Like CopyLevelsToChartShape, except each level keeps its own color, thickness and style
		/// when set and takes the list default otherwise. NaN levels are skipped, and a null or
		/// empty list gives a new empty list, never null.
		/// </summary>
		private static List<AlgoIndicatorLevel> GetIndicatorLevels(DrawableObjectLevelsList algoLevels)
		{
			if (algoLevels?.Count > 0)
			{
				var result = new List<AlgoIndicatorLevel>(algoLevels.Count);
				foreach (var algoLevel in algoLevels.Levels)
				{
					if (!double.IsNaN(algoLevel.Value))
						result.Add(new AlgoIndicatorLevel {
							Value = algoLevel.Value,
							Name = algoLevel.Text,
							Color = ToShapeColor(algoLevel.ColorArgb ?? algoLevels.DefaultColorArgb),
							Width = ToChartShapeLineWidths(algoLevel.LineThickness ?? algoLevels.DefaultLineThickness),
							Style = ToChartShapeLineStyle(algoLevel.LineStyle ?? algoLevels.DefaultLineStyle),
						});
				}
				return result;
			}
			return new List<AlgoIndicatorLevel>();
		}

		/// <summary>
		/// A null style is drawn Solid; otherwise the non-nullable overload decides.
		/// </summary>
		public static IndicatorLineStyles ToChartShapeLineStyle(this DomainLineStyle? algoLineStyle)
		{
			if (algoLineStyle == null)
				return IndicatorLineStyles.Solid;
			return ToChartShapeLineStyle(algoLineStyle.Value);
		}

		/// <summary>
		/// Several domain styles share one chart style: Dots, Arrows and Pipe all become Dot,
		/// Histogram becomes DashDot and Dashed becomes Dash. Anything else is Solid.
		/// </summary>
		public static IndicatorLineStyles ToChartShapeLineStyle(this DomainLineStyle algoLineStyle)
		{
			switch (algoLineStyle)
			{
				case DomainLineStyle.Solid:
					return IndicatorLineStyles.Solid;
				case DomainLineStyle.Dots:
				case DomainLineStyle.Arrows:
				case DomainLineStyle.Pipe:
					return IndicatorLineStyles.Dot;
				case DomainLineStyle.Histogram:
					return IndicatorLineStyles.DashDot;
				case DomainLineStyle.Dashed:
					return IndicatorLineStyles.Dash;
				default:
					return IndicatorLineStyles.Solid;
			}
		}

		/// <summary>
		/// Null gives OnePixel. Other values are cast to int and clamped to one through five
		/// pixels, as in ToChartLineWidths: 0 gives OnePixel and 9 gives FivePixels.
		/// </summary>
		public static IndicatorLineWidths ToChartShapeLineWidths(uint? algoThickness)
		{
			if (algoThickness == null)
				return IndicatorLineWidths.OnePixel;

			var width = (int)algoThickness.Value;
			if (width < 1)
				width = (int)IndicatorLineWidths.OnePixel;
			else if (width > 5)
				width = (int)IndicatorLineWidths.FivePixels;
			return (IndicatorLineWidths)width;
		}

		/// <summary>
		/// Overlay, CloseLabels, CursorLabels, VolumeHistogram and NewWindow map to 0 through 4 in
		/// that order; an unlisted target gives 0.
		/// </summary>
		public static int ToChartShapeWindowId(this OutputTarget target)
		{
			switch (target)
			{
				case OutputTarget.Overlay:
					return 0;
				case OutputTarget.CloseLabels:
					return 1;
				case OutputTarget.CursorLabels:
					return 2;
				case OutputTarget.VolumeHistogram:
					return 3;
				case OutputTarget.NewWindow:
					return 4;
				default:
					return 0;
			}
		}


		/// <summary>
		/// Maps each corner to the label corner of the same name; an unlisted position gives
		/// TopLeft.
		/// </summary>
		private static LabelAnchorEnum ToChartShapeAnchor(this ControlZeroPosition position)
		{
			switch (position)
			{
				case ControlZeroPosition.TopLeft: return LabelAnchorEnum.TopLeft;
				case ControlZeroPosition.TopRight: return LabelAnchorEnum.TopRight;
				case ControlZeroPosition.BottomLeft: return LabelAnchorEnum.BottomLeft;
				case ControlZeroPosition.BottomRight: return LabelAnchorEnum.BottomRight;
				default: return LabelAnchorEnum.TopLeft;
			}
		}

		/// <summary>
		/// Maps each of the nine positions to the active point of the same name; an unlisted mode
		/// gives TopLeft.
		/// </summary>
		private static ActivePointPositionEnum ToChartShapeActivePointPosition(this PositionMode mode)
		{
			switch (mode)
			{
				case PositionMode.TopLeft: return ActivePointPositionEnum.TopLeft;
				case PositionMode.TopCenter: return ActivePointPositionEnum.TopCenter;
				case PositionMode.TopRight: return ActivePointPositionEnum.TopRight;
				case PositionMode.CenterLeft: return ActivePointPositionEnum.CenterLeft;
				case PositionMode.Center: return ActivePointPositionEnum.Center;
				case PositionMode.CenterRight: return ActivePointPositionEnum.CenterRight;
				case PositionMode.BottomLeft: return ActivePointPositionEnum.BottomLeft;
				case PositionMode.BottomCenter: return ActivePointPositionEnum.BottomCenter;
				case PositionMode.BottomRight: return ActivePointPositionEnum.BottomRight;
				default: return ActivePointPositionEnum.TopLeft;
			}
		}
	}
}
