/*
 * Flags enum in which UpdatedContent (6) is ModifyExistingContent (2) plus the unnamed bit 4, so
 * HasFlag(ModifyExistingContent) is true for UpdatedContent.
 */
using System;

namespace ZalraVo.Terminal.PagesCollection.Annotations
{
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = 6
    }
}
