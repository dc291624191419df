/*
 * Wraps a plugin file-info model for display, passing through its name and byte size and adding a
 * readable size string built from that size.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.FilesManagement
{
    public class AlgoBotFileViewModel : ViewModelBase<AlogPluginFileInfo>
    {
        private const long _kbyte = 1024;

        public AlgoBotFileViewModel(AlogPluginFileInfo model)
            : base(model)
        {
        }

        public string Name => Model.Name;
        public long Size => Model.Size;
        public string SizeStr => MakeSizeText(Model.Size);

        /// <summary>
        /// Picks the largest unit, up to GB, whose 1024-based threshold the size reaches, and
        /// prints one decimal place. For example, 1536 gives 1536 / 1024 = 1.5 KB, while 1023 stays
        /// "1023 bytes".
        /// </summary>
        private string MakeSizeText(long size)
        {
            if (size < _kbyte)
                return $"{size} bytes";
            if (size < (1024 * 1024))
                return $"{(decimal)size / _kbyte:F1} KB";
            if (size < (1024 * 1024 * 1024))
                return $"{(decimal)size / _kbyte / _kbyte:F1} MB";

            return $"{(decimal)size / _kbyte / _kbyte / _kbyte:F1} GB";
        }
    }
}
