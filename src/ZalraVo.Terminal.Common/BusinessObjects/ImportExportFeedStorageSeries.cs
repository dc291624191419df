/*
 * Shared file settings for moving feed storage series in and out of delimited files. The base
 * class fixes the separator and timestamp format, the export class adds a time range, and the
 * import class adds header skipping.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public abstract class FeedStorageSeriesSettings
    {
        public StorageSeriesFileExtensionsOptions FileType { get; set; }
        /// <summary>
        /// Separator and TimeFormat are get-only with fixed initial values, so every import and
        /// export uses a comma and millisecond timestamps.
        /// </summary>
        public char Separator { get; } = ',';
        public string TimeFormat { get; } = "yyyy-MM-dd HH:mm:ss.fff";
        public string FilePath { get; set; }
    }


    public class ExportFeedStorageSeriesSettings : FeedStorageSeriesSettings
    {
        /// <summary>
        /// From and To bound the exported range, and nothing here checks that From comes before To.
        /// </summary>
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }


    public class ImportFeedStorageSeriesSettings : FeedStorageSeriesSettings
    {
        /// <summary>
        /// SkipHeaderLine tells the import whether to ignore the file's first line.
        /// </summary>
        public bool SkipHeaderLine { get; set; }
    }
}
