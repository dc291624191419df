/*
 * Defines event data for update notifications: one type carries a discovered version's details
 * plus two public flags a handler can set, and the other carries a message with an optional
 * exception.
 */
using System;

namespace ZalraVo.Update.UpdatePlugin.EventArgs
{
    public class DiscoveredVersionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Assigned only in a constructor and exposed read-only; it stays null when the second
        /// constructor receives null.
        /// </summary>
        private readonly LastVersionInfo _lastVersion;

        public LastVersionInfo LastVersion
        {
            get { return _lastVersion; }
        }

        public bool Download { get; set; }

        public bool IsForgetVersion { get; set; } = false;

        public DiscoveredVersionEventArgs(Version version, DateTime date, bool forced)
        {
            _lastVersion = new LastVersionInfo
            {
                Version = version,
                Date = date,
                IsForced = forced
            };
        }

        /// <summary>
        /// Copies Version, Date and IsForced into a new instance, so later changes to the passed
        /// object do not show through LastVersion.
        /// </summary>
        public DiscoveredVersionEventArgs(LastVersionInfo lastVersion)
        {
            if (lastVersion != null)
            {
                _lastVersion = new LastVersionInfo
                {
                    Version = lastVersion.Version,
                    Date = lastVersion.Date,
                    IsForced = lastVersion.IsForced
                };
            }
        }
    }

    public class NotificationEventArgs : System.EventArgs
    {
        public Exception ErrorException { get; private set; }
        public string Message { get; private set; }

        /// <summary>
        /// The exception defaults to null, so a message-only notification needs one argument.
        /// </summary>
        public NotificationEventArgs(string msg, Exception exc = null)
        {
            ErrorException = exc;
            Message = msg;
        }
    }
}
