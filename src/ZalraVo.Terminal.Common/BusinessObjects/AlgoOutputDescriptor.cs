/*
 * Describes one output a plugin declares, with the defaults it is drawn with and where it is
 * plotted.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoOutputDescriptor : IAlgoPropertyDescriptor
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public AlgoPropertyErrorCode ErrorCode { get; set; }

        public string DataSeriesBaseTypeFullName { get; set; }

        public double DefaultThickness { get; set; }

        /// <summary>
        /// Nullable, so an output can declare no default colour at all.
        /// </summary>
        public uint? DefaultColorArgb { get; set; }

        public AlgoLineStyle DefaultLineStyle { get; set; }

        public AlgoPlotType PlotType { get; set; }

        public AlgoOutputTarget Target { get; set; }

        public int Precision { get; set; }

        public double ZeroLine { get; set; }

        public bool Visibility { get; set; }
    }
}
