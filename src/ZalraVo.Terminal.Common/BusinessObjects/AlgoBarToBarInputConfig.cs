/*
 * Mapped bar input setting with no fields beyond its base, so copying is left wholly to the base
 * copy constructor.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoBarToBarInputConfig : AlgoMappedInputConfig
    {
        public AlgoBarToBarInputConfig()
        {
        }

        protected AlgoBarToBarInputConfig(AlgoBarToBarInputConfig other)
            : base(other)
        {
        }


        public override AlgoPropertyConfig Clone() => new AlgoBarToBarInputConfig(this);
    }
}
