/*
 * Output setting that adds a line style to the base enable flag, color and thickness; Clone chains
 * the copy constructors so every level is copied.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoColoredLineOutputConfig : AlgoOutputConfig
    {
        public AlgoLineStyle LineStyle { get; set; }


        public AlgoColoredLineOutputConfig()
        {
        }

        protected AlgoColoredLineOutputConfig(AlgoColoredLineOutputConfig other)
            : base(other)
        {
            LineStyle = other.LineStyle;
        }


        public override AlgoPropertyConfig Clone() => new AlgoColoredLineOutputConfig(this);
    }
}
