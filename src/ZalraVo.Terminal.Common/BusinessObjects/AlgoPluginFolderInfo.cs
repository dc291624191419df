/*
 * Lists the files found in one plugin folder, each with name and size, for the given plugin and
 * folder ids.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoPluginFolderInfo
    {
        public string PluginId { get; set; }

        public AlgoPluginFolderId FolderId { get; set; }

        public string Path { get; set; }

        public List<AlogPluginFileInfo> Files { get; set; }
    }
}
