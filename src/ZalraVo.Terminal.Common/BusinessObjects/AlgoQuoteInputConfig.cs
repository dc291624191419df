/*
 * Quote input setting that carries one flag, UseL2, on top of its base; Clone copies it through
 * the protected copy constructor.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoQuoteInputConfig : AlgoInputConfig
    {
        public bool UseL2 { get; set; }


        public AlgoQuoteInputConfig()
        {
        }

        protected AlgoQuoteInputConfig(AlgoQuoteInputConfig other)
            : base(other)
        {
            UseL2 = other.UseL2;
        }


        public override AlgoPropertyConfig Clone() => new AlgoQuoteInputConfig(this);
    }
}
