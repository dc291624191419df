using System;
using System.Globalization;

namespace SelveRel.Net.Core
{
    internal static class Common
    {
        /// <summary>
        /// The core version this library speaks; it is what both sides send in the connect message.
        /// </summary>
        private const int CoreVersion = 1;

        /// <summary>
        /// The negotiated core version is the lower of the peer's and this library's, so a peer that
        /// sends 0 gets messages without the fields that came with version 1.
        /// </summary>
        public static int ResolveCoreVersion(int peerCoreVersion)
        {
            return peerCoreVersion < CoreVersion ? peerCoreVersion : CoreVersion;
        }

        public static string DateTimeToString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }
    }
}
