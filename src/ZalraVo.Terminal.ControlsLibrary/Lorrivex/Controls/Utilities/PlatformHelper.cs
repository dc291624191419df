using System;

namespace Lorrivex.Controls.Utilities
{
    internal static class PlatformHelper
    {
        /// <summary>
        /// True on Windows 7 (6.1) and later, where the shell has Libraries.
        /// </summary>
        internal static bool IsMinWin7 => OperatingSystem.IsWindowsVersionAtLeast(6, 1);
    }
}
