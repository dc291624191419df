/*
 * The name and byte size of one file in a plugin folder listing.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlogPluginFileInfo
    {
        public string Name { get; set; }

        public long Size { get; set; }
    }
}
