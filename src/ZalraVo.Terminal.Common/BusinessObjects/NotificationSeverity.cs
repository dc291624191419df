/*
 * Severity levels start at 1, so the default value 0 is not a named member.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum NotificationSeverity
    {
        [Description("information")]
        Information = 1,
        [Description("warning")]
        Warning = 2,
        [Description("error")]
        Error = 3,
    }
}
