namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Base of the parameter settings, whatever the type of their value.
    /// </summary>
    public abstract class AlgoParameterConfig : AlgoPropertyConfig
    {
        public abstract object ValueObject { get; }


        protected AlgoParameterConfig()
        {
        }

        protected AlgoParameterConfig(AlgoParameterConfig other)
            : base(other)
        {
        }
    }
}
