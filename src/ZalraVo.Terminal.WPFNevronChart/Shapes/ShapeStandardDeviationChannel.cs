/*
 * Standard deviation channel that reuses the linear regression channel and only changes how the
 * channel offset is computed. On each Recalculate it asks CalcSubs for the two line values and the
 * Y offset, using the data between the shape's two anchor times in its window. It then scales that
 * offset by the user-set Deviations multiplier. Copying, both by constructor and by CopyFrom,
 * carries Deviations along with the inherited line settings.
 */
using System.Windows.Media;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Standard deviation channel 
    /// </summary>
    public class ShapeStandardDeviationChannel : ShapeLinearRegressionChannel
    {
        /// <summary>
        /// Multiplier applied to the offset returned by the channel calculation. It defaults to 1,
        /// and a value of 2 doubles _diffByY on every Recalculate.
        /// </summary>
        public double Deviations { get; set; }

        public override string ShapePropertiesKey => "shapeStandardDeviationChannelProperties";

        public ShapeStandardDeviationChannel()
        {
            Deviations = 1;
            DefaultName = "Deviation Channel";
            Name = DefaultName;
            Color = Colors.Blue;
        }

        /// <summary>
        /// Copy parameters
        /// </summary>
        public ShapeStandardDeviationChannel(ShapeBase shape)
            : this()
        {
            // Values are copied only when the source is also a standard deviation channel. For any
            // other shape, the defaults set by this() stay as they are.
            var sdChannelSource = shape as ShapeStandardDeviationChannel;
            if (sdChannelSource != null)
            {
                this.Color = sdChannelSource.Color;
                this.Width = sdChannelSource.Width;
                this.Style = sdChannelSource.Style;
                this.IsRaw = sdChannelSource.IsRaw;
                this.Deviations = sdChannelSource.Deviations;
            }
        }

        public override void Recalculate(BaseDataModel dm)
        {
            // Overwrites both line values and the offset from the data between _time[0] and
            // _time[1], so the scaling below starts from a fresh value on every call and is never
            // applied twice.
            CalcSubs.GetStandardDeviationChannelParameters(dm.GetDataRangeInTimeInterval(_time[0], _time[1], WindowId), out _value[0], out _value[1], out _diffByY);
            // Example: if the calculation returns an offset of 5 and Deviations is 2, the stored
            // offset becomes 10.
            _diffByY *= Deviations;
        }

        public override void CopyFrom(ShapeBase shape)
        {
            var shapeSDChannel = shape as ShapeStandardDeviationChannel;
            if (shapeSDChannel != null)
            {
                // The base settings are copied only for a matching type, so a CopyFrom with any
                // other shape changes nothing at all.
                base.CopyFrom(shape);
                Deviations = shapeSDChannel.Deviations;
            }
        }
    }
}
