/*
 * Turns byte counts and byte rates into short readable strings. It divides by 1024 at each step
 * and stops at the first unit whose value is below 1024. Kilobytes show no decimals, while
 * megabytes and gigabytes show one, and the number format follows the current culture.
 */
namespace ZalraVo.Update.UpdateAgent
{
    public class BytesPresenter
    {
        private const long _kilo = 1024;

        /// <summary>
        /// Example: 5,000,000 bytes is 4882.8 KB, which is not below 1024, so it becomes 4.77 MB
        /// and prints as "4.8 MB". Any value from 1 GB up stays in GB.
        /// </summary>
        public static string ToString(long bytesSize)
        {
            if (bytesSize < _kilo)
                return string.Format("{0} Bytes", bytesSize);

            var kiloBytes = (decimal)bytesSize / _kilo;
            if (kiloBytes < _kilo)
                return string.Format("{0} KB", kiloBytes.ToString("N0"));

            var megaBytes = kiloBytes / _kilo;
            if (megaBytes < _kilo)
                return string.Format("{0} MB", megaBytes.ToString("N1"));

            var gigaBytes = megaBytes / _kilo;
            return string.Format("{0} GB", gigaBytes.ToString("N1"));
        }

        public static string ToSpeedString(double bytesPerSecond)
        {
            if (bytesPerSecond < _kilo)
                return string.Format("{0} B/s", bytesPerSecond);

            var kilo = (decimal)bytesPerSecond / _kilo;

            if (kilo < _kilo)
                return string.Format("{0} KB/s", kilo.ToString("N0"));

            var mega = kilo / _kilo;
            if (mega < _kilo)
                return string.Format("{0} MB/s", mega.ToString("N1"));

            var giga = mega / _kilo;
            return string.Format("{0} GB/s", giga.ToString("N1"));
        }
    }
}
