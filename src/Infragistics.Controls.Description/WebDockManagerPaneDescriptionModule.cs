/*
 * Single public entry point for the base pane type. WebDocumentHostDescriptionModule calls it
 * before registering the document host.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDockManagerPaneDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebDockManagerPaneDescriptionMetadata.Register(context);
        }
    }
}
