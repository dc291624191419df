/*
 * Module entry point for tile series: Register only forwards the context to
 * TileSeriesDescriptionMetadata.Register.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontObfuscate]
    public class TileSeriesDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            TileSeriesDescriptionMetadata.Register(context);
        }
    }
}
