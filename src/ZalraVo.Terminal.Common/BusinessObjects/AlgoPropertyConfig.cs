namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Base of every plugin property setting; subclasses chain their copy constructors to the one
    /// here and Clone through them.
    /// </summary>
    public abstract class AlgoPropertyConfig
    {
        public string Id { get; set; }


        protected AlgoPropertyConfig()
        {
        }

        protected AlgoPropertyConfig(AlgoPropertyConfig other)
        {
            Id = other.Id;
        }


        public abstract AlgoPropertyConfig Clone();
    }
}
