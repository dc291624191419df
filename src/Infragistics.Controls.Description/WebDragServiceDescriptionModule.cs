/*
 * Single public entry point that registers the drag service metadata and constructor.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDragServiceDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebDragServiceDescriptionMetadata.Register(context);
        }
    }
}
