/*
 * Flags where Default (7) is Access, Assign and InstantiatedWithFixedConstructorSignature
 * combined, which leaves out InstantiatedNoFixedConstructorSignature (8).
 */
using System;

namespace ZalraVo.Terminal.PagesCollection.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = 7,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
