/*
 * Single public entry point that registers the layout type's metadata and, through it,
 * WebSplitPane.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDockManagerLayoutDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebDockManagerLayoutDescriptionMetadata.Register(context);
        }
    }
}
