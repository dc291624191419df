/*
 * Converts chart drawing shapes to storable templates and back, and also maps cursor modes to
 * mouse modes, builds new shapes from configured defaults, copies shapes and checks per-timeframe
 * visibility. Saving runs a ShapesModel through a dispatcher keyed on ShapePropertiesKey to one
 * overload per shape kind. Each overload creates a template, copies the shared line or text fields
 * and timeframe flags, then copies the shape's own points and options. Loading runs the same path
 * in reverse: it dispatches on the template's ObjectType string and recalculates each live shape
 * against a BaseDataModel. Deleted shapes travel as separate groups beside the live ones in both
 * directions. Shape creation reads defaults from the Config singleton through the same loading
 * path, and copying is a save followed by a load.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Histogram;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using ICommonProperties = ZalraVo.Terminal.WPFNevronChart.Shapes.ICommonProperties;

namespace ZalraVo.Terminal.WPFNevronChart.Extensions
{
    /// <summary>
    /// Converts chart shapes to and from their stored templates. Each shape kind has a matching
    /// ToSettings and ToChartMdl pair, and both directions must copy the same fields or a save and
    /// reload will lose data.
    /// </summary>
    public static class ShapeExtensions
    {
        /// <summary>
        /// Dispatches on ShapePropertiesKey, not on the runtime type. The keys must match exactly,
        /// including "shapePriceLabel", which has no "Properties" suffix. If the key matches but
        /// the cast fails, the result is an empty template of that kind rather than an exception.
        /// An unknown key throws.
        /// </summary>
        public static BaseShapeTemplate ToSettings(this ShapeBase shape)
        {
            // Reading ShapePropertiesKey on a null shape throws NullReferenceException, so callers
            // must pass a non-null shape. The ShapesModel overload further down passes every live
            // and deleted shape straight to this method without filtering.
            switch (shape.ShapePropertiesKey)
            {
                case "shapeVerticalLineProperties":
                    // The as cast yields null when the runtime type does not match the key, ?.
                    // then skips the call, and ?? supplies a bare template. That fallback template
                    // gets no WindowId, Guid, flags or points from the shape.
                    return (shape as ShapeVerticalLine)?.ToSettings() ?? new VerticalLineTemplate();
                case "shapeHorizontalLineProperties":
                    // These key strings are compared only against ShapePropertiesKey. Loading uses
                    // the separate ObjectType strings, so each set must match its own source, and
                    // a kind added here also needs a case in the reverse dispatcher.
                    return (shape as ShapeHorizontalLine)?.ToSettings() ?? new HorizontalLineTemplate();
                case "shapeTrendlineProperties":
                    return (shape as ShapeTrendline)?.ToSettings() ?? new TrendLineTemplate();
                case "shapeTrendlineByAngleProperties":
                    return (shape as ShapeTrendlineByAngle)?.ToSettings() ?? new TrendLineByAngleTemplate();
                case "shapeLinearRegressionChannelProperties":
                    return (shape as ShapeLinearRegressionChannel)?.ToSettings() ?? new RegressionChannelTemplate();
                case "shapeEquidistantChannelProperties":
                    return (shape as ShapeEquidistantChannel)?.ToSettings() ?? new EquidistantChannelTemplate();
                case "shapeStandardDeviationChannelProperties":
                    return (shape as ShapeStandardDeviationChannel)?.ToSettings() ?? new StandardDeviationTemplate();
                case "shapeFibonacciChannelProperties":
                    return (shape as ShapeFibonacciChannel)?.ToSettings() ?? new FibonacciChannelTemplate();
                case "shapeRectangleProperties":
                    return (shape as ShapeRectangle)?.ToSettings() ?? new RectangleTemplate();
                case "shapeEllipseProperties":
                    return (shape as ShapeEllipse)?.ToSettings() ?? new EllipseTemplate();
                case "shapeTriangleProperties":
                    return (shape as ShapeTriangle)?.ToSettings() ?? new TriangleTemplate();
                case "shapeAndrewsPitchforkProperties":
                    return (shape as ShapeAndrewsPitchfork)?.ToSettings() ?? new AndrewsPitchforkTemplate();
                case "shapeCycleLinesProperties":
                    return (shape as ShapeCycleLines)?.ToSettings() ?? new CycleLinesTemplate();
                case "shapeTextProperties":
                    return (shape as ShapeText)?.ToSettings() ?? new TextTemplate();
                case "shapeTextLabelProperties":
                    // The text label shape is stored as a LabelTemplate, and the reverse
                    // dispatcher maps the "Label" ObjectType back to ShapeTextLabel.
                    return (shape as ShapeTextLabel)?.ToSettings() ?? new LabelTemplate();
                case "shapeArrowProperties":
                    // Arrow shapes are saved as SymbolTemplate. The reverse dispatcher restores
                    // them from the "Symbol" ObjectType, and all six symbol cursor modes in
                    // CreateShapeByCursorMode build ShapeArrow instances.
                    return (shape as ShapeArrow)?.ToSettings() ?? new SymbolTemplate();
                case "shapePriceLabel":
                    return (shape as ShapePriceLabel)?.ToSettings() ?? new PriceLabelTemplate();
                case "shapeFibonacciRetracementProperties":
                    return (shape as ShapeFibonacciRetracement)?.ToSettings() ?? new FibonacciRetracementTemplate();
                case "shapeFibonacciTimeZonesProperties":
                    return (shape as ShapeFibonacciTimeZones)?.ToSettings() ?? new FibonacciTimeZonesTemplate();
                case "shapeFibonacciFanProperties":
                    return (shape as ShapeFibonacciFan)?.ToSettings() ?? new FibonacciFanTemplate();
                case "shapeFibonacciArcsProperties":
                    return (shape as ShapeFibonacciArcs)?.ToSettings() ?? new FibonacciArcsTemplate();
                case "shapeFibonacciExpansionProperties":
                    return (shape as ShapeFibonacciExpansion)?.ToSettings() ?? new FibonacciExpansionTemplate();
                case "shapeGannLineProperties":
                    return (shape as ShapeGannLine)?.ToSettings() ?? new GannLineTemplate();
                case "shapeGannFanProperties":
                    return (shape as ShapeGannFan)?.ToSettings() ?? new GannFanTemplate();
                case "shapeGannGridProperties":
                    return (shape as ShapeGannGrid)?.ToSettings() ?? new GannGridTemplate();
                default:
                    // The thrown type is the base System.Exception, and neither collection
                    // conversion catches it. One shape with an unrecognized key therefore stops
                    // the whole ShapesModel save, and CreateCopyByShape throws for that shape as
                    // well.
                    throw new Exception("ShapeModel not founded");
            }
        }

        /// <summary>
        /// Copies the line properties shared by all line-based shapes, then the per-timeframe
        /// visibility flags. Any field added here needs the same field in the reverse ToChartMdl
        /// overload.
        /// </summary>
        public static void ToSettings(this ICommonProperties shape, ICommonLineProperties template)
        {
            // Name, Guid and Description are copied as they are. The Guid carried here is what
            // gives a restored shape the same identity as the saved one, and CreateCopyByShape
            // replaces it after its round trip.
            template.Name = shape.Name;
            template.Guid = shape.Guid;
            template.Description = shape.Description;
            template.Color = shape.Color;
            // Width and Style go through their own ToSettings conversions into template types, and
            // the shared ToChartMdl overload reverses them. Both pairs must agree, or line
            // thickness and dash style change after a reload.
            template.Width = shape.Width.ToSettings();
            template.Style = shape.Style.ToSettings();
            // IsSelected is persisted, so a shape that was selected when saved comes back selected
            // after ToChartMdl.
            template.IsSelected = shape.IsSelected;

            // Called in static form with the shape as IVisibleByPeriod and the template as
            // IVisualizationProperties. The text overload below makes the same call, so line and
            // text shapes share one flag copy.
            ToVisualizationSettings(shape, template);
        }

        /// <summary>
        /// Holds the eleven timeframe flags. They must stay in step with the reverse ToChartMdl
        /// overload and with IsVisibleByPeriodicity, or a shape's visibility changes after a
        /// reload.
        /// </summary>
        public static void ToVisualizationSettings(this IVisibleByPeriod shape, IVisualizationProperties template)
        {
            // A flat field-by-field copy with no defaults. A flag left false on the shape stays
            // false in the template, and after reload IsVisibleByPeriodicity returns false for
            // that timeframe.
            template.IsS1Selected = shape.IsS1Selected;
            template.IsS10Selected = shape.IsS10Selected;
            template.IsM1Selected = shape.IsM1Selected;
            template.IsM5Selected = shape.IsM5Selected;
            template.IsM15Selected = shape.IsM15Selected;
            template.IsM30Selected = shape.IsM30Selected;
            template.IsH1Selected = shape.IsH1Selected;
            template.IsH4Selected = shape.IsH4Selected;
            template.IsDailySelected = shape.IsDailySelected;
            template.IsWeeklySelected = shape.IsWeeklySelected;
            template.IsMonthlySelected = shape.IsMonthlySelected;
        }

        /// <summary>
        /// Text shapes store their text in Description, so the template has no separate text field.
        /// </summary>
        public static void ToSettings(this ShapeText shape, ICommonTextProperties properties)
        {
            // Unlike the line overload, no Width or Style is copied here. Any text-specific field
            // added to the template must be written here and read back in the matching ToChartMdl
            // overload for ShapeText.
            properties.Name = shape.Name;
            properties.Guid = shape.Guid;
            properties.Description = shape.Text;
            properties.Color = shape.Color;
            // The cast to int drops any fractional font size, for example 10.5 becomes 10. A
            // reload therefore cannot restore a fractional size.
            properties.Size = (int)shape.FontSize;
            properties.FontFamilyName = shape.FontFamilyName;
            properties.IsSelected = shape.IsSelected;

            ToVisualizationSettings(shape, properties);
        }

        /// <summary>
        /// Vertical lines carry a single Time value rather than an array, so only the time is saved
        /// and no price is stored. WindowId is set in the initializer, before the shared fields are
        /// copied.
        /// </summary>
        public static VerticalLineTemplate ToSettings(this ShapeVerticalLine shape)
        {
            var template = new VerticalLineTemplate() { WindowId = shape.WindowId};
            // Fills the shared line fields and the eleven timeframe flags before the
            // shape-specific assignment below. Every line-based overload in this class follows the
            // same order.
            shape.ToSettings(template);

            template.Time = shape.Time;

            return template;
        }

        /// <summary>
        /// The horizontal counterpart keeps a single price Value and no time, and the
        /// HorizontalLineTemplate restore writes it back the same way.
        /// </summary>
        public static HorizontalLineTemplate ToSettings(this ShapeHorizontalLine shape)
        {
            var template = new HorizontalLineTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Value = shape.Value;

            return template;
        }

        /// <summary>
        /// Two-point line saved from array slots 0 and 1. For example, a shape with Time [t0, t1]
        /// and Value [1.10, 1.20] gives Time1 t0, Value1 1.10, Time2 t1 and Value2 1.20, and the
        /// restore puts them back into the same slots.
        /// </summary>
        public static TrendLineTemplate ToSettings(this ShapeTrendline shape)
        {
            var template = new TrendLineTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            // Time and Value are indexed directly. The shape's arrays must have at least as many
            // entries as the points copied, or an IndexOutOfRangeException is thrown.
            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            // The shape's IsRaw is stored under the template name IsRay. The restore reads IsRay
            // back into IsRaw, so a rename on either side must be made in both overloads.
            template.IsRay = shape.IsRaw;

            return template;
        }

        /// <summary>
        /// Saves the same two points and ray flag as the plain trend line, plus Angle and
        /// LineLengthInPixel, which the matching ToChartMdl restores unchanged.
        /// </summary>
        public static TrendLineByAngleTemplate ToSettings(this ShapeTrendlineByAngle shape)
        {
            var template = new TrendLineByAngleTemplate() {WindowId = shape.WindowId};
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.IsRay = shape.IsRaw;
            template.Angle = shape.Angle;
            template.LineLengthInPixel = shape.LineLengthInPixel;

            return template;
        }

        /// <summary>
        /// Rectangles keep two points and the IsDrawAsBackground flag. No ray flag is stored for
        /// them, and none is written on restore.
        /// </summary>
        public static RectangleTemplate ToSettings(this ShapeRectangle shape)
        {
            var template = new RectangleTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.IsDrawAsBackground = shape.IsDrawAsBackground;

            return template;
        }

        /// <summary>
        /// Ellipses add Scale to the rectangle's fields. Scale is copied unchanged in both
        /// directions, with no range check on either side.
        /// </summary>
        public static EllipseTemplate ToSettings(this ShapeEllipse shape)
        {
            var template = new EllipseTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.Scale = shape.Scale;
            template.IsDrawAsBackground = shape.IsDrawAsBackground;

            return template;
        }

        /// <summary>
        /// Triangles need three entries in both Time and Value. A shape whose arrays hold only two
        /// fails at Time[2], before the template is returned.
        /// </summary>
        public static TriangleTemplate ToSettings(this ShapeTriangle shape)
        {
            var template = new TriangleTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Time3 = shape.Time[2];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.Value3 = shape.Value[2];
            template.IsDrawAsBackground = shape.IsDrawAsBackground;

            return template;
        }

        public static RegressionChannelTemplate ToSettings(this ShapeLinearRegressionChannel shape)
        {
            var template = new RegressionChannelTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            // Only the times and the ray flag are stored for this channel. No price values
            // round-trip.
            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.IsRay = shape.IsRaw;

            return template;
        }

        /// <summary>
        /// Like the regression channel, this saves no price values. It adds Deviations, which is
        /// copied unchanged in both directions.
        /// </summary>
        public static StandardDeviationTemplate ToSettings(this ShapeStandardDeviationChannel shape)
        {
            var template = new StandardDeviationTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.IsRay = shape.IsRaw;
            template.Deviations = shape.Deviations;

            return template;
        }

        /// <summary>
        /// Equidistant channels save three points plus the ray flag. Slot 2 must exist in both
        /// arrays on save, and in the arrays the constructor creates on restore.
        /// </summary>
        public static EquidistantChannelTemplate ToSettings(this ShapeEquidistantChannel shape)
        {
            var template = new EquidistantChannelTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Time3 = shape.Time[2];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.Value3 = shape.Value[2];
            template.IsRay = shape.IsRaw;

            return template;
        }

        /// <summary>
        /// The Fibonacci channel saves three points, the ray flag and the level styling. Level
        /// width and style are converted the same way as the main line's Width and Style.
        /// </summary>
        public static FibonacciChannelTemplate ToSettings(this ShapeFibonacciChannel shape)
        {
            var template = new FibonacciChannelTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Time3 = shape.Time[2];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.Value3 = shape.Value[2];
            template.IsRay = shape.IsRaw;
            template.LevelColor = shape.FiboLevelsColor;
            template.LevelWidth = shape.FiboLevelWidth.ToSettings();
            template.LevelStyle = shape.FiboLevelStyle.ToSettings();
            // The level list is rebuilt as a new collection, so the template does not share the
            // shape's list.
            template.Levels = ToSettings(shape.LstFiboLevels);

            return template;
        }

        /// <summary>
        /// Retracements use two points and the ray flag, plus the same level styling and level list
        /// as the Fibonacci channel.
        /// </summary>
        public static FibonacciRetracementTemplate ToSettings(this ShapeFibonacciRetracement shape)
        {
            var template = new FibonacciRetracementTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.IsRay = shape.IsRaw;
            template.LevelColor = shape.FiboLevelsColor;
            template.LevelWidth = shape.FiboLevelWidth.ToSettings();
            template.LevelStyle = shape.FiboLevelStyle.ToSettings();
            template.Levels = ToSettings(shape.LstFiboLevels);

            return template;
        }

        public static FibonacciTimeZonesTemplate ToSettings(this ShapeFibonacciTimeZones shape)
        {
            var template = new FibonacciTimeZonesTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            // IsRaw is not saved for this shape. On restore, ToChartMdl sets it to a fixed value.
            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.LevelColor = shape.FiboLevelsColor;
            template.LevelWidth = shape.FiboLevelWidth.ToSettings();
            template.LevelStyle = shape.FiboLevelStyle.ToSettings();
            template.Levels = ToSettings(shape.LstFiboLevels);

            return template;
        }

        public static FibonacciFanTemplate ToSettings(this ShapeFibonacciFan shape)
        {
            var template = new FibonacciFanTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            // IsRaw is not saved here either. On restore it is always set to true.
            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.LevelColor = shape.FiboLevelsColor;
            template.LevelWidth = shape.FiboLevelWidth.ToSettings();
            template.LevelStyle = shape.FiboLevelStyle.ToSettings();
            template.Levels = ToSettings(shape.LstFiboLevels);

            return template;
        }

        /// <summary>
        /// Arcs add IsEllipse and Scale to the shared Fibonacci fields, and both are restored as
        /// saved.
        /// </summary>
        public static FibonacciArcsTemplate ToSettings(this ShapeFibonacciArcs shape)
        {
            var template = new FibonacciArcsTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            // IsRaw is not saved here. On restore it is always set to false.
            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.IsEllipse = shape.IsEllipse;
            template.Scale = shape.Scale;
            template.LevelColor = shape.FiboLevelsColor;
            template.LevelWidth = shape.FiboLevelWidth.ToSettings();
            template.LevelStyle = shape.FiboLevelStyle.ToSettings();
            template.Levels = ToSettings(shape.LstFiboLevels);

            return template;
        }

        /// <summary>
        /// Expansion is a three-point Fibonacci shape. All three Time and Value slots, the ray
        /// flag, the level styling and the levels are stored.
        /// </summary>
        public static FibonacciExpansionTemplate ToSettings(this ShapeFibonacciExpansion shape)
        {
            var template = new FibonacciExpansionTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Time3 = shape.Time[2];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.Value3 = shape.Value[2];
            template.IsRay = shape.IsRaw;
            template.LevelColor = shape.FiboLevelsColor;
            template.LevelWidth = shape.FiboLevelWidth.ToSettings();
            template.LevelStyle = shape.FiboLevelStyle.ToSettings();
            template.Levels = ToSettings(shape.LstFiboLevels);

            return template;
        }

        /// <summary>
        /// Gann shapes keep two times, one price and Scale. The Gann line, fan and grid overloads
        /// copy the same fields, so the template type alone decides which shape kind comes back.
        /// </summary>
        public static GannLineTemplate ToSettings(this ShapeGannLine shape)
        {
            var template = new GannLineTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            // Only the first value is saved for the Gann shapes, so Value[1] keeps whatever the
            // constructor gives it when the shape is restored.
            template.Value1 = shape.Value[0];
            template.Scale = shape.Scale;

            return template;
        }

        /// <summary>
        /// Same field set as the Gann line. The restore also writes only Value[0].
        /// </summary>
        public static GannFanTemplate ToSettings(this ShapeGannFan shape)
        {
            var template = new GannFanTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Scale = shape.Scale;

            return template;
        }

        public static GannGridTemplate ToSettings(this ShapeGannGrid shape)
        {
            var template = new GannGridTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Scale = shape.Scale;

            return template;
        }

        /// <summary>
        /// Each level is converted from decimal to double. Decimals with more significant digits
        /// than a double holds lose precision. An empty list gives an empty FiboLevels.
        /// </summary>
        public static FiboLevels ToSettings(this List<FiboLevel> levelsList)
        {
            // The result is a new FiboLevels filled in list order, so level order survives the
            // round trip. A null list throws as soon as the foreach starts.
            FiboLevels levels = new FiboLevels();
            foreach (var level in levelsList)
            {
                var template = new FiboLevelTemplate();

                // Example: a level of 0.618m becomes the double 0.618, and the reverse cast turns
                // it back into 0.618m, because the double-to-decimal conversion keeps at most 15
                // significant digits.
                template.Level = (double)level.Level;
                template.Description = level.Description;

                levels.Add(template);
            }
            
            return levels;
        }

        /// <summary>
        /// Text shapes save one anchor point, slot 0 of Time and Value, plus Angle. Any further
        /// slots in those arrays are not stored.
        /// </summary>
        public static TextTemplate ToSettings(this ShapeText shape)
        {
            var template = new TextTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time = shape.Time[0];
            template.Value = shape.Value[0];
            template.Angle = shape.Angle;

            return template;
        }

        public static LabelTemplate ToSettings(this ShapeTextLabel shape)
        {
            var template = new LabelTemplate() { WindowId = shape.WindowId };
            // The explicit cast picks the text-properties overload, so the label's text, font and
            // size are copied the way ShapeText is copied.
            shape.ToSettings((ICommonTextProperties)template);

            // Labels are positioned by X and Y, stored as XDistance and YDistance. No Time or
            // Value is copied for labels in either direction.
            template.XDistance = shape.X;
            template.YDistance = shape.Y;
            template.Angle = shape.Angle;
            // The enum cast converts by underlying number, so the shape's anchor enum and
            // AnchorType must keep matching numeric values. For example, an anchor whose value is
            // 2 is saved as the AnchorType member numbered 2.
            template.Anchor = (AnchorType)shape.Anchor;

            return template;
        }

        public static SymbolTemplate ToSettings(this ShapeArrow shape)
        {
            var template = new SymbolTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            // Set after the common copy so the shape's Description is the one stored, whatever the
            // common step wrote.
            template.Description = shape.Description;
            // Symbols save only slot 0 of Time and Value, their single placement point.
            template.Time = shape.Time[0];
            template.Value = shape.Value[0];
            // The numeric Code goes to SymbolCode unchanged. CreateShapeByCursorMode is where each
            // symbol mode sets its own Code.
            template.SymbolCode = shape.Code;

            return template;
        }

        public static PriceLabelTemplate ToSettings(this ShapePriceLabel shape)
        {
            var template = new PriceLabelTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            // As with symbols, Description is written again after the common copy, so the shape's
            // value is the one stored.
            template.Description = shape.Description;
            template.Time = shape.Time[0];
            template.Value = shape.Value[0];
            // PriceAnchor is cast by numeric value to PriceLabelPosition and cast back on load, so
            // the two enums must keep the same numbering.
            template.MarkerPosition = (PriceLabelPosition)shape.PriceAnchor;

            return template;
        }

        /// <summary>
        /// Pitchforks save three points and no ray flag, scale or level data.
        /// </summary>
        public static AndrewsPitchforkTemplate ToSettings(this ShapeAndrewsPitchfork shape)
        {
            var template = new AndrewsPitchforkTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Time3 = shape.Time[2];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];
            template.Value3 = shape.Value[2];

            return template;
        }

        /// <summary>
        /// Cycle lines save two points only, beyond the shared line fields and flags.
        /// </summary>
        public static CycleLinesTemplate ToSettings(this ShapeCycleLines shape)
        {
            var template = new CycleLinesTemplate() { WindowId = shape.WindowId };
            shape.ToSettings(template);

            template.Time1 = shape.Time[0];
            template.Time2 = shape.Time[1];
            template.Value1 = shape.Value[0];
            template.Value2 = shape.Value[1];

            return template;
        }

        /// <summary>
        /// A null model gives an empty template collection instead of null. Deleted shapes are
        /// saved group by group in their existing order, so undo restores whole groups together.
        /// </summary>
        public static BaseShapeTemplates ToSettings(this ShapesModel shapes)
        {
            // A new collection is returned on every call, so callers never receive the model's own
            // lists.
            var templates = new BaseShapeTemplates();

            if (shapes != null)
            {
                // Live shapes are added first, in the model's enumeration order. The reverse
                // conversion adds them back in that same order.
                foreach (var shape in shapes)
                {
                    templates.Add(shape.ToSettings());
                }

                // Each deleted group becomes its own list passed to AddDeletedShapes, so group
                // boundaries survive. An empty group is passed as an empty list.
                foreach (var deletedShapes in shapes.DeletedShapes)
                {
                    var templateDeletedShapes = new List<BaseShapeTemplate>();

                    foreach (var deletedShape in deletedShapes)
                        templateDeletedShapes.Add(deletedShape.ToSettings());

                    templates.AddDeletedShapes(templateDeletedShapes);
                }
            }

            return templates;
        }

        /// <summary>
        /// A null input is replaced with default HistogramProperties, so a chart with no stored
        /// histogram still gets one with defaults.
        /// </summary>
        public static ChartHistogram ToChartMdl(this HistogramProperties histogram)
        {
            // Replacing the argument with a default instance keeps the object initializer below
            // free of null checks.
            if (histogram == null)
                histogram = new HistogramProperties();

            // Thirteen fields are copied. TransparencyInPercentage becomes Transparency, and the
            // reverse overload maps it back; every other field keeps its name.
            return new ChartHistogram()
            {
                IsVisible = histogram.IsVisible,

                RealVolumes = histogram.RealVolumes,
                MaxRequestVolume = histogram.MaxRequestVolume,

                HistoBarSizeInPerc = histogram.HistoBarSizeInPerc,
                HistoBarThicknessInPixel = histogram.HistoBarThicknessInPixel,

                BindToChartShift = histogram.BindToChartShift,

                Transparency = histogram.TransparencyInPercentage,
                AskColor = histogram.AskColor,
                AskSumColor = histogram.AskSumColor,
                BidColor = histogram.BidColor,
                BidSumColor = histogram.BidSumColor,
                ScaleColor = histogram.ScaleColor,
                SumScaleColor = histogram.SumScaleColor,
            };
        }

        /// <summary>
        /// Dispatches on the display-style ObjectType strings, which differ from the keys used by
        /// ToSettings. These strings must match the stored data exactly. A matching name with the
        /// wrong template type gives a default shape, and an unknown name throws.
        /// </summary>
        public static ShapeBase ToChartMdl(this BaseShapeTemplate template)
        {
            // A null template throws NullReferenceException when ObjectType is read. The
            // collection loader skips null live entries before calling here, but it calls here for
            // each entry of a deleted group without a check.
            switch (template.ObjectType)
            {
                case "Vertical Line":
                    // As in the save dispatcher, a type mismatch yields a shape from the
                    // parameterless constructor, with none of the template's fields or WindowId.
                    return (template as VerticalLineTemplate)?.ToChartMdl() ?? new ShapeVerticalLine();
                case "Horizontal Line":
                    return (template as HorizontalLineTemplate)?.ToChartMdl() ?? new ShapeHorizontalLine();
                case "Trend Line":
                    return (template as TrendLineTemplate)?.ToChartMdl() ?? new ShapeTrendline();
                case "Trend Line by Angle":
                    return (template as TrendLineByAngleTemplate)?.ToChartMdl() ?? new ShapeTrendlineByAngle();
                case "Regression Channel":
                    return (template as RegressionChannelTemplate)?.ToChartMdl() ?? new ShapeLinearRegressionChannel();
                case "Equidistant Channel":
                    return (template as EquidistantChannelTemplate)?.ToChartMdl() ?? new ShapeEquidistantChannel();
                case "Standard Deviation Channel":
                    return (template as StandardDeviationTemplate)?.ToChartMdl() ?? new ShapeStandardDeviationChannel();
                case "Fibonacci Channel":
                    return (template as FibonacciChannelTemplate)?.ToChartMdl() ?? new ShapeFibonacciChannel();
                case "Rectangle":
                    return (template as RectangleTemplate)?.ToChartMdl() ?? new ShapeRectangle();
                case "Ellipse":
                    return (template as EllipseTemplate)?.ToChartMdl() ?? new ShapeEllipse();
                case "Triangle":
                    return (template as TriangleTemplate)?.ToChartMdl() ?? new ShapeTriangle();
                case "Text":
                    return (template as TextTemplate)?.ToChartMdl() ?? new ShapeText();
                case "Label":
                    return (template as LabelTemplate)?.ToChartMdl() ?? new ShapeTextLabel();
                case "Symbol":
                    return (template as SymbolTemplate)?.ToChartMdl() ?? new ShapeArrow();
                case "Price Label":
                    return (template as PriceLabelTemplate)?.ToChartMdl() ?? new ShapePriceLabel();
                case "Fibonacci Retracement":
                    return (template as FibonacciRetracementTemplate)?.ToChartMdl() ?? new ShapeFibonacciRetracement();
                case "Fibonacci Time Zones":
                    return (template as FibonacciTimeZonesTemplate)?.ToChartMdl() ?? new ShapeFibonacciTimeZones();
                case "Fibonacci Fan":
                    return (template as FibonacciFanTemplate)?.ToChartMdl() ?? new ShapeFibonacciFan();
                case "Fibonacci Arcs":
                    return (template as FibonacciArcsTemplate)?.ToChartMdl() ?? new ShapeFibonacciArcs();
                case "Fibonacci Expansion":
                    return (template as FibonacciExpansionTemplate)?.ToChartMdl() ?? new ShapeFibonacciExpansion();
                case "Gann Line":
                    return (template as GannLineTemplate)?.ToChartMdl() ?? new ShapeGannLine();
                case "Gann Fan":
                    return (template as GannFanTemplate)?.ToChartMdl() ?? new ShapeGannFan();
                case "Gann Grid":
                    return (template as GannGridTemplate)?.ToChartMdl() ?? new ShapeGannGrid();
                case "Cycle Lines":
                    return (template as CycleLinesTemplate)?.ToChartMdl() ?? new ShapeCycleLines();
                case "Andrews Pitchfork":
                    return (template as AndrewsPitchforkTemplate)?.ToChartMdl() ?? new ShapeAndrewsPitchfork();
                default:
                    // An unknown ObjectType throws the base System.Exception, and the collection
                    // loader does not catch it, so one unrecognized template stops loading of all
                    // the chart's shapes.
                    throw new Exception("ShapeTemplate not founded");
            }
        }

        /// <summary>
        /// The reverse of the shared line copy copies the same seven fields, with Width and Style
        /// converted back through their own ToChartMdl overloads.
        /// </summary>
        public static void ToChartMdl(this ICommonLineProperties template, ICommonProperties shape)
        {
            shape.Name = template.Name;
            shape.Guid = template.Guid;
            shape.Description = template.Description;
            shape.Color = template.Color;
            shape.Width = template.Width.ToChartMdl();
            shape.Style = template.Style.ToChartMdl();
            shape.IsSelected = template.IsSelected;

            // The casts select the visibility overload below. Without them the call would bind
            // back to this method's own overload set.
            ToChartMdl((IVisualizationProperties)template, (IVisibleByPeriod)shape);
        }

        /// <summary>
        /// Copies the same eleven flags as ToVisualizationSettings, from template to shape, without
        /// defaults. A template that never set a flag restores whatever default value that template
        /// property holds.
        /// </summary>
        public static void ToChartMdl(this IVisualizationProperties template, IVisibleByPeriod shape)
        {
            shape.IsS1Selected = template.IsS1Selected;
            shape.IsS10Selected = template.IsS10Selected;
            shape.IsM1Selected = template.IsM1Selected;
            shape.IsM5Selected = template.IsM5Selected;
            shape.IsM15Selected = template.IsM15Selected;
            shape.IsM30Selected = template.IsM30Selected;
            shape.IsH1Selected = template.IsH1Selected;
            shape.IsH4Selected = template.IsH4Selected;
            shape.IsDailySelected = template.IsDailySelected;
            shape.IsWeeklySelected = template.IsWeeklySelected;
            shape.IsMonthlySelected = template.IsMonthlySelected;
        }

        /// <summary>
        /// The reverse of the text save: Description goes to Text, Size goes to FontSize, and no
        /// Width or Style is touched.
        /// </summary>
        public static void ToChartMdl(this ICommonTextProperties properties, ShapeText shape)
        {
            shape.Name = properties.Name;
            shape.Guid = properties.Guid;
            // The template's Description becomes the displayed text. This mirrors the save
            // direction.
            shape.Text = properties.Description;
            shape.Color = properties.Color;
            // Size is an int, so a restored font size is always whole. A saved 10 comes back as
            // 10, and a shape saved at 10.5 also comes back as 10.
            shape.FontSize = properties.Size;
            shape.FontFamilyName = properties.FontFamilyName;
            shape.IsSelected = properties.IsSelected;

            // The casts select the visibility overload, so the text shape gets the same timeframe
            // flags as line shapes.
            ToChartMdl((IVisualizationProperties)properties, (IVisibleByPeriod)shape);
        }

        public static ShapeVerticalLine ToChartMdl(this VerticalLineTemplate template)
        {
            // Each restore builds the shape with its parameterless constructor and sets WindowId
            // first. The shared copy then fills name, Guid, styling and flags before the
            // shape-specific fields.
            var shape = new ShapeVerticalLine() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            // Vertical lines restore a single Time value, matching the scalar field that was
            // saved.
            shape.Time = template.Time;

            return shape;
        }

        public static ShapeHorizontalLine ToChartMdl(this HorizontalLineTemplate template)
        {
            var shape = new ShapeHorizontalLine() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Value = template.Value;

            return shape;
        }

        public static ShapeTrendline ToChartMdl(this TrendLineTemplate template)
        {
            var shape = new ShapeTrendline() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            // Writing into Time[0] and Time[1] relies on the constructor having created arrays
            // with at least two slots. No restore in this class allocates them.
            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            // IsRay from the template becomes the shape's IsRaw again, the other half of the pair
            // written in the save overload.
            shape.IsRaw = template.IsRay;

            return shape;
        }

        public static ShapeTrendlineByAngle ToChartMdl(this TrendLineByAngleTemplate template)
        {
            var shape = new ShapeTrendlineByAngle() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            shape.IsRaw = template.IsRay;
            shape.Angle = template.Angle;
            shape.LineLengthInPixel = template.LineLengthInPixel;

            return shape;
        }

        public static ShapeRectangle ToChartMdl(this RectangleTemplate template)
        {
            var shape = new ShapeRectangle() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            shape.IsDrawAsBackground = template.IsDrawAsBackground;

            return shape;
        }

        public static ShapeEllipse ToChartMdl(this EllipseTemplate template)
        {
            var shape = new ShapeEllipse() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            shape.Scale = template.Scale;
            shape.IsDrawAsBackground = template.IsDrawAsBackground;

            return shape;
        }

        public static ShapeTriangle ToChartMdl(this TriangleTemplate template)
        {
            var shape = new ShapeTriangle() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            // Index 2 must exist in the arrays that ShapeTriangle's constructor creates, or
            // writing this third point fails.
            shape.Time[2] = template.Time3;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            shape.Value[2] = template.Value3;
            shape.IsDrawAsBackground = template.IsDrawAsBackground;

            return shape;
        }

        public static ShapeLinearRegressionChannel ToChartMdl(this RegressionChannelTemplate template)
        {
            var shape = new ShapeLinearRegressionChannel() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            // Only times and the ray flag are restored. Price values of this channel are left as
            // constructed.
            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.IsRaw = template.IsRay;

            return shape;
        }

        public static ShapeEquidistantChannel ToChartMdl(this EquidistantChannelTemplate template)
        {
            var shape = new ShapeEquidistantChannel() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Time[2] = template.Time3;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            shape.Value[2] = template.Value3;
            shape.IsRaw = template.IsRay;

            return shape;
        }

        public static ShapeStandardDeviationChannel ToChartMdl(this StandardDeviationTemplate template)
        {
            var shape = new ShapeStandardDeviationChannel() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.IsRaw = template.IsRay;
            // Deviations comes back unchanged, and no Value slot is written, matching the save
            // side.
            shape.Deviations = template.Deviations;

            return shape;
        }

        public static ShapeFibonacciChannel ToChartMdl(this FibonacciChannelTemplate template)
        {
            var shape = new ShapeFibonacciChannel() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Time[2] = template.Time3;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            shape.Value[2] = template.Value3;
            shape.IsRaw = template.IsRay;
            shape.FiboLevelsColor = template.LevelColor;
            // Level width and style use the same ToChartMdl conversions as the main line's Width
            // and Style.
            shape.FiboLevelWidth = template.LevelWidth.ToChartMdl();
            shape.FiboLevelStyle = template.LevelStyle.ToChartMdl();
            // The shape receives a newly built list from the FiboLevels overload, which replaces
            // any list the constructor set.
            shape.LstFiboLevels = ToChartMdl(template.Levels);
            return shape;
        }
        public static ShapeFibonacciRetracement ToChartMdl(this FibonacciRetracementTemplate template)
        {
            var shape = new ShapeFibonacciRetracement() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            shape.IsRaw = template.IsRay;
            shape.FiboLevelsColor = template.LevelColor;
            shape.FiboLevelWidth = template.LevelWidth.ToChartMdl();
            shape.FiboLevelStyle = template.LevelStyle.ToChartMdl();
            shape.LstFiboLevels = ToChartMdl(template.Levels);
            return shape;
        }

        public static ShapeFibonacciTimeZones ToChartMdl(this FibonacciTimeZonesTemplate template)
        {
            var shape = new ShapeFibonacciTimeZones() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            // The ray flag is fixed on restore because it is not part of the stored template for
            // this shape.
            shape.IsRaw = false;
            shape.FiboLevelsColor = template.LevelColor;
            shape.FiboLevelWidth = template.LevelWidth.ToChartMdl();
            shape.FiboLevelStyle = template.LevelStyle.ToChartMdl();
            shape.LstFiboLevels = ToChartMdl(template.Levels);

            return shape;
        }

        public static ShapeFibonacciFan ToChartMdl(this FibonacciFanTemplate template)
        {
            var shape = new ShapeFibonacciFan() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            // Fans are always restored as rays, whatever the shape had when it was saved.
            shape.IsRaw = true;
            shape.FiboLevelsColor = template.LevelColor;
            shape.FiboLevelWidth = template.LevelWidth.ToChartMdl();
            shape.FiboLevelStyle = template.LevelStyle.ToChartMdl();
            shape.LstFiboLevels = ToChartMdl(template.Levels);

            return shape;
        }

        public static ShapeFibonacciArcs ToChartMdl(this FibonacciArcsTemplate template)
        {
            var shape = new ShapeFibonacciArcs() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            // Arcs are always restored as non-rays.
            shape.IsRaw = false;
            shape.IsEllipse = template.IsEllipse;
            shape.Scale = template.Scale;
            shape.FiboLevelsColor = template.LevelColor;
            shape.FiboLevelWidth = template.LevelWidth.ToChartMdl();
            shape.FiboLevelStyle = template.LevelStyle.ToChartMdl();
            shape.LstFiboLevels = ToChartMdl(template.Levels);

            return shape;
        }

        public static ShapeFibonacciExpansion ToChartMdl(this FibonacciExpansionTemplate template)
        {
            // Follows the same restore pattern as the Fibonacci channel: three points, the ray
            // flag, level styling and levels.
            var shapeModel = new ShapeFibonacciExpansion() { WindowId = template.WindowId };
            template.ToChartMdl(shapeModel);

            shapeModel.Time[0] = template.Time1;
            shapeModel.Time[1] = template.Time2;
            shapeModel.Time[2] = template.Time3;
            shapeModel.Value[0] = template.Value1;
            shapeModel.Value[1] = template.Value2;
            shapeModel.Value[2] = template.Value3;
            shapeModel.IsRaw = template.IsRay;
            shapeModel.FiboLevelsColor = template.LevelColor;
            shapeModel.FiboLevelWidth = template.LevelWidth.ToChartMdl();
            shapeModel.FiboLevelStyle = template.LevelStyle.ToChartMdl();
            shapeModel.LstFiboLevels = ToChartMdl(template.Levels);

            return shapeModel;
        }

        public static ShapeGannLine ToChartMdl(this GannLineTemplate template)
        {
            var shape = new ShapeGannLine() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Scale = template.Scale;

            return shape;
        }

        public static ShapeGannFan ToChartMdl(this GannFanTemplate template)
        {
            var shape = new ShapeGannFan() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Scale = template.Scale;

            return shape;
        }

        public static ShapeGannGrid ToChartMdl(this GannGridTemplate template)
        {
            var shape = new ShapeGannGrid() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Scale = template.Scale;

            return shape;
        }

        public static ShapeAndrewsPitchfork ToChartMdl(this AndrewsPitchforkTemplate template)
        {
            var shape = new ShapeAndrewsPitchfork() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            // Restores three points into slots 0 to 2 with no ray flag, matching the pitchfork
            // save.
            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Time[2] = template.Time3;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;
            shape.Value[2] = template.Value3;

            return shape;
        }

        public static ShapeCycleLines ToChartMdl(this CycleLinesTemplate template)
        {
            var shape = new ShapeCycleLines() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.Time[0] = template.Time1;
            shape.Time[1] = template.Time2;
            shape.Value[0] = template.Value1;
            shape.Value[1] = template.Value2;

            return shape;
        }

        /// <summary>
        /// Converts double to decimal. A NaN, infinite or out-of-range level throws
        /// OverflowException and aborts the whole restore. Iterating a null FiboLevels also throws.
        /// </summary>
        public static List<FiboLevel> ToChartMdl(this FiboLevels fiboLevels)
        {
            var levelsList = new List<FiboLevel>();
            // Levels are added in stored order, so the first template level becomes the first list
            // entry and the order shown on the chart is kept.
            foreach (var shapeFiboLevel in fiboLevels)
            {
                var level = new FiboLevel();
                // Example: the stored double 0.382 becomes 0.382m, the same decimal the save
                // started from.
                level.Level = (decimal)shapeFiboLevel.Level;
                level.Description = shapeFiboLevel.Description;

                levelsList.Add(level);
            }

            return levelsList;
        }

        public static ShapeText ToChartMdl(this TextTemplate template)
        {
            var shape = new ShapeText() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            // Text restores its one anchor point into slot 0. Other slots keep their constructor
            // values.
            shape.Time[0] = template.Time;
            shape.Value[0] = template.Value;
            shape.Angle = template.Angle;

            return shape;
        }

        public static ShapeTextLabel ToChartMdl(this LabelTemplate template)
        {
            var shape = new ShapeTextLabel() { WindowId = template.WindowId };
            template.ToChartMdl(shape);

            shape.X = template.XDistance;
            shape.Y = template.YDistance;
            shape.Angle = template.Angle;
            // Cast back by numeric value, the inverse of the AnchorType cast in the save overload.
            shape.Anchor = (LabelAnchorEnum)template.Anchor;

            return shape;
        }

        public static ShapeArrow ToChartMdl(this SymbolTemplate template)
        {
            var shape = new ShapeArrow() { WindowId = template.WindowId };
            template.ToChartMdl(shape);
            // Set after the common copy so the template's Description wins over anything the
            // common step assigned.
            shape.Description = template.Description;

            shape.Time[0] = template.Time;
            shape.Value[0] = template.Value;
            // SymbolCode returns to Code unchanged, so a restored symbol keeps the Code its cursor
            // mode gave it.
            shape.Code = template.SymbolCode;

            return shape;
        }

        public static ShapePriceLabel ToChartMdl(this PriceLabelTemplate template)
        {
            var shape = new ShapePriceLabel() { WindowId = template.WindowId };
            template.ToChartMdl(shape);
            // Description is applied again after the common copy, in the same order used for
            // symbols.
            shape.Description = template.Description;

            shape.Time[0] = template.Time;
            shape.Value[0] = template.Value;
            // The inverse numeric cast of the PriceLabelPosition written on save.
            shape.PriceAnchor = (PriceLabelAnchorEnum)template.MarkerPosition;

            return shape;
        }

        /// <summary>
        /// Null templates give an empty model. Null entries in the live list are skipped.
        /// </summary>
        public static ShapesModel ToChartMdl(this BaseShapeTemplates templates, BaseDataModel dm)
        {
            // A new model is returned in every case, including null or empty templates.
            var shapes = new ShapesModel();

            if (templates != null)
            {
                // The Count check only skips an empty loop. DeletedShapes is still read below when
                // the live list is empty.
                if (templates.Count > 0)
                {
                    foreach (var template in templates)
                    {
                        if(template != null)
                        {
                            var shape = template.ToChartMdl();
                            // Each live shape is recalculated against the data model before it is
                            // added, so its coordinates match the loaded bars. Deleted shapes are
                            // not recalculated because they are only kept for undo.
                            shape.Recalculate(dm);
                            shapes.Add(shape, false);
                        }
                    }
                }

                // DeletedShapes may be null in stored data. In that case no undo groups are
                // restored and the live shapes are kept.
                if (templates.DeletedShapes != null)
                {
                    foreach (var deletedShape in templates.DeletedShapes)
                    {
                        // A separate list per group keeps each stored undo group apart in the
                        // model.
                        var shapesList = new List<ShapeBase>();
                        foreach (var deletedShapeTemplate in deletedShape)
                        {
                            // Entries inside a deleted group are converted without a null check,
                            // so a null entry throws through the template dispatcher.
                            shapesList.Add(deletedShapeTemplate.ToChartMdl());
                        }

                        // Each stored group is kept as one undo group. Groups are restored in
                        // saved order.
                        shapes.StoreDeletedShapes(shapesList);
                    }
                }
            }

            return shapes;
        }

        /// <summary>
        /// A null input yields default histogram properties rather than null.
        /// </summary>
        public static HistogramProperties ToChartMdl(this ChartHistogram template)
        {
            if (template == null)
                template = new ChartHistogram();

            // Copies back the same thirteen fields, with Transparency returning to
            // TransparencyInPercentage.
            return new HistogramProperties()
            {
                IsVisible = template.IsVisible,

                RealVolumes = template.RealVolumes,
                MaxRequestVolume = template.MaxRequestVolume,

                HistoBarSizeInPerc = template.HistoBarSizeInPerc,
                HistoBarThicknessInPixel = template.HistoBarThicknessInPixel,

                BindToChartShift = template.BindToChartShift,

                TransparencyInPercentage = template.Transparency,
                AskColor = template.AskColor,
                AskSumColor = template.AskSumColor,
                BidColor = template.BidColor,
                BidSumColor = template.BidSumColor,
                ScaleColor = template.ScaleColor,
                SumScaleColor = template.SumScaleColor,
            };
        }

        /// <summary>
        /// All symbol and price-label cursor modes share one mouse mode, DrawArrow. Any mode not
        /// listed falls back to Default.
        /// </summary>
        public static ControlMouseDownMode ToControlMouseDownMode(this CursorModes cursorMode)
        {
            // Each drawing cursor maps to the mouse mode of the same name. A new drawing tool
            // needs a case here and one in CreateShapeByCursorMode; without them it gets Default
            // here and null there.
            switch (cursorMode)
            {
                case CursorModes.DrawVerticalLine:
                    return ControlMouseDownMode.DrawVerticalLine;
                case CursorModes.DrawHorizontalLine:
                    return ControlMouseDownMode.DrawHorizontalLine;
                case CursorModes.DrawTrendline:
                    return ControlMouseDownMode.DrawTrendline;
                case CursorModes.DrawTrendlineByAngle:
                    return ControlMouseDownMode.DrawTrendlineByAngle;
                case CursorModes.DrawFibonacciChannel:
                    return ControlMouseDownMode.DrawFibonacciChannel;
                case CursorModes.DrawLinearRegressionChannel:
                    return ControlMouseDownMode.DrawLinearRegressionChannel;
                case CursorModes.DrawEquidistantChannel:
                    return ControlMouseDownMode.DrawEquidistantChannel;
                case CursorModes.DrawStandardDeviationChannel:
                    return ControlMouseDownMode.DrawStandardDeviationChannel;
                case CursorModes.DrawRectangle:
                    return ControlMouseDownMode.DrawRectangle;
                case CursorModes.DrawEllipse:
                    return ControlMouseDownMode.DrawEllipse;
                case CursorModes.DrawTriangle:
                    return ControlMouseDownMode.DrawTriangle;
                case CursorModes.DrawThumbsUp:
                case CursorModes.DrawThumbsDown:
                case CursorModes.DrawArrowUp:
                case CursorModes.DrawArrowDown:
                case CursorModes.DrawStopSign:
                case CursorModes.DrawCheckSign:
                case CursorModes.DrawLeftPriceLabel:
                case CursorModes.DrawRightPriceLabel:
                    // Eight cursor modes, the six symbols and both price labels, share this mouse
                    // mode. The specific symbol or anchor comes from the shape built by
                    // CreateShapeByCursorMode, not from the mouse mode.
                    return ControlMouseDownMode.DrawArrow;
                case CursorModes.DrawAndrewsPitchfork:
                    return ControlMouseDownMode.DrawAndrewsPitchfork;
                case CursorModes.DrawCycleLines:
                    return ControlMouseDownMode.DrawCycleLines;
                case CursorModes.DrawText:
                    return ControlMouseDownMode.DrawText;
                case CursorModes.DrawTextLabel:
                    return ControlMouseDownMode.DrawTextLabel;
                case CursorModes.DrawFibonacciRetracement:
                    return ControlMouseDownMode.DrawFibonacciRetracement;
                case CursorModes.DrawFibonacciTimeZones:
                    return ControlMouseDownMode.DrawFibonacciTimeZones;
                case CursorModes.DrawFibonacciFan:
                    return ControlMouseDownMode.DrawFibonacciFan;
                case CursorModes.DrawFibonacciArcs:
                    return ControlMouseDownMode.DrawFibonacciArcs;
                case CursorModes.DrawFibonacciExpansion:
                    return ControlMouseDownMode.DrawFibonacciExpansion;
                case CursorModes.DrawGannLine:
                    return ControlMouseDownMode.DrawGannLine;
                case CursorModes.DrawGannFan:
                    return ControlMouseDownMode.DrawGannFan;
                case CursorModes.DrawGannGrid:
                    return ControlMouseDownMode.DrawGannGrid;
                default:
                    return ControlMouseDownMode.Default;
            }
        }

        /// <summary>
        /// Builds a new shape from the configured default template of its type. If no default
        /// exists, the ?. passes null to the shape constructor. Cursor modes that are not drawing
        /// tools return null, so callers must check the result.
        /// </summary>
        public static ShapeBase CreateShapeByCursorMode(this CursorModes cursorMode)
        {
            switch (cursorMode)
            {
                case CursorModes.DrawVerticalLine:
                    // GetDefaultShapeByType looks up the default by template Type, and the result
                    // is converted through ToChartMdl before it reaches the new shape's
                    // constructor. Config.Instance is read on each call, so config changes apply
                    // to shapes created afterwards.
                    return new ShapeVerticalLine((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(VerticalLineTemplate))?.ToChartMdl()));
                case CursorModes.DrawHorizontalLine:
                    return new ShapeHorizontalLine((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(HorizontalLineTemplate))?.ToChartMdl()));
                case CursorModes.DrawTrendline:
                    return new ShapeTrendline((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(TrendLineTemplate))?.ToChartMdl()));
                case CursorModes.DrawTrendlineByAngle:
                    return new ShapeTrendlineByAngle((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(TrendLineByAngleTemplate))?.ToChartMdl()));
                case CursorModes.DrawFibonacciChannel:
                    return new ShapeFibonacciChannel((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(FibonacciChannelTemplate))?.ToChartMdl()));
                case CursorModes.DrawLinearRegressionChannel:
                    return new ShapeLinearRegressionChannel((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(RegressionChannelTemplate))?.ToChartMdl()));
                case CursorModes.DrawEquidistantChannel:
                    return new ShapeEquidistantChannel((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(EquidistantChannelTemplate))?.ToChartMdl()));
                case CursorModes.DrawStandardDeviationChannel:
                    return new ShapeStandardDeviationChannel((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(StandardDeviationTemplate))?.ToChartMdl()));
                case CursorModes.DrawRectangle:
                    return new ShapeRectangle((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(RectangleTemplate))?.ToChartMdl()));
                case CursorModes.DrawEllipse:
                    return new ShapeEllipse((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(EllipseTemplate))?.ToChartMdl()));
                case CursorModes.DrawTriangle:
                    return new ShapeTriangle((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(TriangleTemplate))?.ToChartMdl()));
                case CursorModes.DrawThumbsUp:
                    // Code is set after construction, so it overrides any code in the default
                    // template. The symbol modes differ only by this value.
                    return new ShapeArrow((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(SymbolTemplate))?.ToChartMdl())) { Code = 67 };
                case CursorModes.DrawThumbsDown:
                    // Uses the same default SymbolTemplate as thumbs up; only the Code in the
                    // initializer differs.
                    return new ShapeArrow((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(SymbolTemplate))?.ToChartMdl())) { Code = 68 };
                case CursorModes.DrawArrowUp:
                    return new ShapeArrow((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(SymbolTemplate))?.ToChartMdl())) { Code = 241 };
                case CursorModes.DrawArrowDown:
                    return new ShapeArrow((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(SymbolTemplate))?.ToChartMdl())) { Code = 242 };
                case CursorModes.DrawStopSign:
                    return new ShapeArrow((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(SymbolTemplate))?.ToChartMdl())) { Code = 251 };
                case CursorModes.DrawCheckSign:
                    return new ShapeArrow((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(SymbolTemplate))?.ToChartMdl())) { Code = 252 };
                case CursorModes.DrawLeftPriceLabel:
                    // The anchor is set after construction, so left and right price labels share
                    // one default template but differ in placement.
                    return new ShapePriceLabel((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(PriceLabelTemplate))?.ToChartMdl())) { PriceAnchor = PriceLabelAnchorEnum.Left };
                case CursorModes.DrawRightPriceLabel:
                    // The right label uses the same default template as the left one, with the
                    // Right anchor set in the initializer.
                    return new ShapePriceLabel((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(PriceLabelTemplate))?.ToChartMdl())) { PriceAnchor = PriceLabelAnchorEnum.Right };
                case CursorModes.DrawText:
                    return new ShapeText((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(TextTemplate))?.ToChartMdl()));
                case CursorModes.DrawTextLabel:
                    return new ShapeTextLabel((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(LabelTemplate))?.ToChartMdl()));
                case CursorModes.DrawAndrewsPitchfork:
                    return new ShapeAndrewsPitchfork((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(AndrewsPitchforkTemplate))?.ToChartMdl()));
                case CursorModes.DrawCycleLines:
                    return new ShapeCycleLines((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(CycleLinesTemplate))?.ToChartMdl()));
                case CursorModes.DrawFibonacciRetracement:
                    return new ShapeFibonacciRetracement((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(FibonacciRetracementTemplate))?.ToChartMdl()));
                case CursorModes.DrawFibonacciTimeZones:
                    return new ShapeFibonacciTimeZones((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(FibonacciTimeZonesTemplate))?.ToChartMdl()));
                case CursorModes.DrawFibonacciFan:
                    return new ShapeFibonacciFan((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(FibonacciFanTemplate))?.ToChartMdl()));
                case CursorModes.DrawFibonacciArcs:
                    return new ShapeFibonacciArcs((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(FibonacciArcsTemplate))?.ToChartMdl()));
                case CursorModes.DrawFibonacciExpansion:
                    return new ShapeFibonacciExpansion((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(FibonacciExpansionTemplate))?.ToChartMdl()));
                case CursorModes.DrawGannLine:
                    return new ShapeGannLine((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(GannLineTemplate))?.ToChartMdl()));
                case CursorModes.DrawGannFan:
                    return new ShapeGannFan((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(GannFanTemplate))?.ToChartMdl()));
                case CursorModes.DrawGannGrid:
                    return new ShapeGannGrid((Config.Instance.DefaultShapesConfig.GetDefaultShapeByType(typeof(GannGridTemplate))?.ToChartMdl()));
                default:
                    // Any mode without a case reaches here. The cases in this switch are the same
                    // set as in ToControlMouseDownMode, so every mode mapped to Default there
                    // returns null here.
                    return null;
            }
        }

        /// <summary>
        /// Copies the shape through a settings round trip, so only fields that both conversions
        /// carry are copied. Lists such as Fibonacci levels are rebuilt, so the copy does not share
        /// them with the source.
        /// </summary>
        public static ShapeBase CreateCopyByShape(this ShapeBase inputShape)
        {
            // The save dispatches by key and the load by ObjectType, so a shape kind unknown to
            // either switch throws here. The copy also takes on the round trip's limits: a
            // Fibonacci fan copy always has IsRaw true, and a text copy has a whole-number font
            // size.
            var outputShape = inputShape.ToSettings().ToChartMdl();

            // A new Guid keeps the copy distinct from the source. Otherwise both would have the
            // same identity in saved settings and lookups.
            outputShape.Guid = Guid.NewGuid().ToString();
            outputShape.ResetName();

            // Done last so the copied coordinates are not overwritten by values from the round
            // trip.
            outputShape.CopyViewCoordinates(inputShape);

            // This method neither adds the copy to a ShapesModel nor calls Recalculate on it. Both
            // are left to the caller.
            return outputShape;
        }

        /// <summary>
        /// Maps a chart period to the shape's flag for that timeframe. Tick charts and any period
        /// not listed always show the shape, because no flag exists for them.
        /// </summary>
        internal static bool IsVisibleByPeriodicity(this IVisibleByPeriod shape, BarPeriod periodicity)
        {
            // Example: on an H4 chart, a shape with IsH4Selected false returns false. S1 through
            // MN1 each map to exactly one of the eleven flags.
            switch (periodicity)
            {
                case BarPeriod.S1:
                    return shape.IsS1Selected;
                case BarPeriod.S10:
                    return shape.IsS10Selected;
                case BarPeriod.M1:
                    return shape.IsM1Selected;
                case BarPeriod.M5:
                    return shape.IsM5Selected;
                case BarPeriod.M15:
                    return shape.IsM15Selected;
                case BarPeriod.M30:
                    return shape.IsM30Selected;
                case BarPeriod.H1:
                    return shape.IsH1Selected;
                case BarPeriod.H4:
                    return shape.IsH4Selected;
                case BarPeriod.D1:
                    return shape.IsDailySelected;
                case BarPeriod.W1:
                    return shape.IsWeeklySelected;
                case BarPeriod.MN1:
                    return shape.IsMonthlySelected;

                // UNDEF shares the default branch, so with an undefined period every shape returns
                // true, whatever its flags.
                case BarPeriod.UNDEF:
                default:
                    return true;
            }
        }
    }
}
