/*
 * Exposes a settable selection flag plus an event announcing its changes.
 */
using System;

namespace ZalraVo.Terminal.Misc.Interfaces
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }

        event EventHandler SelectionChanged;
    }
}
