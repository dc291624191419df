/*
 * Pairs a mapping key with the name it is shown under; AlgoMappingCollectionInfo looks mappings up
 * by either one.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoMappingInfo
    {
        public string DisplayName { get; }

        public AlgoMappingKey Key { get; }


        public AlgoMappingInfo(string displayName, AlgoMappingKey key)
        {
            DisplayName = displayName;
            Key = key;
        }
    }
}
