/*
 * Output setting for marker series that adds a marker size to the base enable flag, color and
 * thickness.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoMarkerSeriesOutputConfig : AlgoOutputConfig
    {
        public AlgoMarkerSize MarkerSize { get; set; }


        public AlgoMarkerSeriesOutputConfig()
        {
        }

        protected AlgoMarkerSeriesOutputConfig(AlgoMarkerSeriesOutputConfig other)
            : base(other)
        {
            // Runs after the base constructor has copied the shared output fields.
            MarkerSize = other.MarkerSize;
        }


        public override AlgoPropertyConfig Clone() => new AlgoMarkerSeriesOutputConfig(this);
    }
}
