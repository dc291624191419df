/*
 * Base for input settings that select a mapping.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public abstract class AlgoMappedInputConfig : AlgoInputConfig
    {
        public AlgoMappingKey SelectedMapping { get; set; }


        protected AlgoMappedInputConfig()
        {
        }

        protected AlgoMappedInputConfig(AlgoMappedInputConfig other)
            : base(other)
        {
            // Calls the mapping's own Clone instead of sharing the reference, and the
            // null-conditional keeps a null mapping null.
            SelectedMapping = other.SelectedMapping?.Clone();
        }
    }
}
