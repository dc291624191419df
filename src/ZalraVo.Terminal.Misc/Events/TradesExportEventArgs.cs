/*
 * Event data that carries one string naming where trades are to be exported.
 */
using System;

namespace ZalraVo.Terminal.Misc.Events
{
    public class TradesExportEventArgs : EventArgs
    {
        public string ExportTo { get; set; }
    }
}
