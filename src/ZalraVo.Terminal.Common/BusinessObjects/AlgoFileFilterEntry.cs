/*
 * One file filter a parameter can list: a type's shown name with its file mask.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoFileFilterEntry
    {
        public string FileTypeName { get; set; }

        public string FileMask { get; set; }
    }
}
