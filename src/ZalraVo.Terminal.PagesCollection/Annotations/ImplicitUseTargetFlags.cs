/*
 * Flags where Default and Itself share the value 1, so they compare equal; WithMembers is 3.
 */
using System;

namespace ZalraVo.Terminal.PagesCollection.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
