/*
 * Reads the terminal's log level from the TerminalLogLevel app setting on first access, falls back
 * to Network when it is missing or unparsable, and caches the result for later reads.
 */
namespace ZalraVo.Terminal.Logger
{
    using System;
    using System.Configuration;

    internal class Constants
    {
        private const string TerminalLogLevelKey = "TerminalLogLevel";
        private const LogLevel _terminalLogLevelDefault = LogLevel.Network;
        private const LogLevel _terminalLogLevelForDebug = LogLevel.All;

        /// <summary>
        /// Stays null until the first read, then holds the resolved level, so later config changes
        /// are not seen.
        /// </summary>
        private static LogLevel? _terminalLogLevel = null;        

        public static LogLevel TerminalLogLevel
        {
            get
            {
                if (!_terminalLogLevel.HasValue)
                {
                    var configStr = ConfigurationManager.AppSettings[TerminalLogLevelKey];

                    // Enum.TryParse takes case-sensitive member names or numbers, so "Debug" and
                    // "9" both give Debug.
                    if (!string.IsNullOrEmpty(configStr) && Enum.TryParse(configStr, out LogLevel parsedLL))
                    {
                        _terminalLogLevel = parsedLL;
                    }
                    else
                    {
                        _terminalLogLevel = _terminalLogLevelDefault;
                    }
                }

                return _terminalLogLevel.Value;
            }
        }
    }
}
