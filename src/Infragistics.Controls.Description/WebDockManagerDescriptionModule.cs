/*
 * One entry point that registers the dock manager metadata, which in turn registers the types it
 * references.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDockManagerDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebDockManagerDescriptionMetadata.Register(context);
        }
    }
}
