/*
 * Single public entry point that registers the point type's metadata and constructor.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDockManagerPointDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebDockManagerPointDescriptionMetadata.Register(context);
        }
    }
}
