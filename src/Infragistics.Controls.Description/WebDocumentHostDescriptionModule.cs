/*
 * Registers the base pane type first and then the document host, so one call leaves both names
 * registered with the context.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDocumentHostDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebDockManagerPaneDescriptionModule.Register(context);
            WebDocumentHostDescriptionMetadata.Register(context);
        }
    }
}
