/*
 * Module entry point: Register passes the context straight to
 * TileGeneratorMapImageryDescriptionMetadata.Register and does nothing else.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontObfuscate]
    public class TileGeneratorMapImageryDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            TileGeneratorMapImageryDescriptionMetadata.Register(context);
        }
    }
}
