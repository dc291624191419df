/*
 * Holds a session's status, four timestamps, a server time zone offset and a list of status
 * groups, each group with its own status, id, date ranges and disabled features. Session equality
 * compares only status, offset and groups, so the four timestamps never affect it. Groups are
 * paired by id rather than by list position, and each pair is then compared through the group's
 * own Equals.
 */
using System.Collections.Generic;
using System.Linq;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class SessionInfo : System.IEquatable<SessionInfo>
    {
        /// <summary>
        /// A new session starts closed with a zero offset and a null group list.
        /// </summary>
        public SessionInfo()
        {
            Status = SessionStatus.Closed;
            ServerTimeZoneOffset = 0;
        }

        public SessionStatus Status { get; set; }
        public System.DateTime CloseTime { get; set; }
        public System.DateTime EndTime { get; set; }
        public System.DateTime OpenTime { get; set; }
        public System.DateTime StartTime { get; set; }
        public int ServerTimeZoneOffset { get; set; }
        public List<StatusGroupInfo> StatusGroups { get; set; }

        public bool IsOpened => Status == SessionStatus.Open;

        /// <summary>
        /// Any status other than Open maps to the closed text, which is looked up in the
        /// localization dictionary's current culture.
        /// </summary>
        public static string SessionStatusToString(SessionStatus status)
        {
            if (status == SessionStatus.Open)
                return LocalizeDictionary.GetLocalizedString("Strings", "SymbolSessionStatus_Open", LocalizeDictionary.Instance.Culture);
            else
                return LocalizeDictionary.GetLocalizedString("Strings", "SymbolSessionStatus_Closed", LocalizeDictionary.Instance.Culture);
        }

        public override string ToString()
        {
            // When StatusGroups is null the count prints as empty.
            return $"Status = {Status}, OpenTime = {OpenTime}, StartTime = {StartTime}, CloseTime = {CloseTime}, EndTime = {EndTime}, ServerTimeZoneOffset = {ServerTimeZoneOffset}, StatusGroupsCount = {StatusGroups?.Count}";
        }

        public bool Equals(SessionInfo other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Status == other.Status &&
                ServerTimeZoneOffset == other.ServerTimeZoneOffset &&
                StatusGroupsEquals(other.StatusGroups);
        }

        private bool StatusGroupsEquals(List<StatusGroupInfo> otherGroups)
        {
            // This also covers both lists being null.
            if (StatusGroups == otherGroups)
                return true;

            if (StatusGroups == null || otherGroups == null)
                return false;

            if (StatusGroups.Count != otherGroups.Count)
                return false;

            // Each group here must find a group with the same id in the other list, so [A, B] and
            // [B, A] with matching fields are equal. A null group or one with an empty id makes
            // the lists unequal.
            return StatusGroups.All(sg => {
                if (string.IsNullOrEmpty(sg?.StatusGroupId))
                    return false;
                var other = otherGroups.FirstOrDefault(other => other?.StatusGroupId == sg.StatusGroupId);
                // FirstOrDefault yields null when no id matches, and Equals then returns false.
                return sg.Equals(other);
            });
        }
    }

    [System.Diagnostics.DebuggerDisplay("GroupId = {StatusGroupId} Status = {Status} DateRange = {CurrDateRange}")]
    public class StatusGroupInfo : System.IEquatable<StatusGroupInfo>
    {
        public StatusGroupInfo()
        {
            Status = SessionStatus.Closed;
        }

        public SessionStatus Status { get; set; }
        public string StatusGroupId { get; set; }
        public DateRange CurrDateRange { get; set; }
        public DateRange OpenDateRange { get; set; }
        public OffTimeDisabledFeatures DisabledFeatures { get; set; }

        public bool Equals(StatusGroupInfo other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // A date range matches when both sides are null or DateRange.Equals holds.
            return Status == other.Status &&
                StatusGroupId == other.StatusGroupId &&
                (CurrDateRange?.Equals(other.CurrDateRange) ?? other.CurrDateRange == null) &&
                (OpenDateRange?.Equals(other.OpenDateRange) ?? other.OpenDateRange == null) &&
                DisabledFeatures == other.DisabledFeatures;
        }
    }
}
