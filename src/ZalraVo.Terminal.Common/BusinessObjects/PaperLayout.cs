/*
 * Page orientation: portrait (0) or landscape, each with a Description string.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum PaperLayout
    {
        [Description("portrait")]
        Portrait,
        [Description("landscape")]
        Landscape,
    }
}
