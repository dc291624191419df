/*
 * Tags a property row as either plain text or a URL.
 */
using System;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public enum PropertyRowType
    {
        String,
        Url
    }
}
