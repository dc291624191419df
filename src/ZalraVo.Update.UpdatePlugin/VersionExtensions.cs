/*
 * Converts between System.Version, a packed legacy integer and service version strings, and maps
 * service VersionInfo entries to LastVersionInfo.
 */
using System;

using ZalraVo.Update.UpdateServiceContract.Entities;

namespace ZalraVo.Update.UpdatePlugin
{
    public static class VersionExtensions
    {
        /// <summary>
        /// Packs major, minor and build into one integer; for example 1.2.345 gives 1*10000000 +
        /// 2*10000 + 345 = 10020345. Build values of 10000 and above, and major values of 10 and
        /// above, widen each field by a factor of ten.
        /// </summary>
        public static int ToLegacyIntVersion(this Version version)
        {
            var minorMultiplier = version.Build < 10000 && version.Major < 10 ? 10000000 : 100000000;
            var buildMultiplier = version.Build < 10000 && version.Major < 10 ? 10000 : 100000;
            // Math.Max keeps an unset build, which Version reports as -1, from lowering the total.
            return version.Major * minorMultiplier + version.Minor * buildMultiplier + Math.Max(version.Build, 0);
        }

        public static string ToLegacyStringVersion(this Version version)
        {
	        return version.ToLegacyIntVersion().ToString();
        }

        /// <summary>
        /// Inverse of ToLegacyIntVersion, using the narrow layout for values up to 99999999. For
        /// example, 10020345 splits into 1, 2 and 345, giving 1.2.345, while 100212345 uses the
        /// wide layout and gives 1.2.12345.
        /// </summary>
        public static Version IntToVersion(int version)
        {
            var minorMultiplier = version <= 99999999 ? 10000000 : 100000000;
            var buildMultiplier = version <= 99999999 ? 10000 : 100000;
            Version result;
            return Version.TryParse(
                $"{version / minorMultiplier}.{(version % minorMultiplier) / buildMultiplier}.{version % buildMultiplier}",
                out result)
                    ? result
                    : null;
		}

        /// <summary>
        /// Dotted text is parsed as a normal version and plain digits as a legacy integer; anything
        /// else, including empty or null input, gives null.
        /// </summary>
        public static Version StringToVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
                return null;

            int intVersion;

            if (version.Contains("."))
            {
                Version resultVersion;
                return Version.TryParse(version, out resultVersion)
                    ? resultVersion
                    : null;
            }
			
            if (!int.TryParse(version, out intVersion))
                return null;

	        return VersionExtensions.IntToVersion(intVersion);
		}

        /// <summary>
        /// Comment is not copied; callers that need it build a comment-only LastVersionInfo
        /// themselves.
        /// </summary>
        public static LastVersionInfo ToLastVersionInfo(this VersionInfo versionInfo)
	    {
		    return new LastVersionInfo
		    {
			    Version = StringToVersion(versionInfo.Version),
			    Date = versionInfo.Date,
                IsForced = versionInfo.IsForced,
				IsActive = versionInfo.IsActive
            };
	    }
    }
}
