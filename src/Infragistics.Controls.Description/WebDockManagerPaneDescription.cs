/*
 * Pane description with no state of its own. Its virtual Type returns WebDockManagerPane, and
 * WebDocumentHostDescription derives from it and overrides that name.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDockManagerPaneDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDockManagerPaneDescription  : Description
    {
        

		
		public virtual System.String Type 
		{
			get
			{
				return "WebDockManagerPane";
			}
		}


            public WebDockManagerPaneDescription() 
			{
			}
	
    }
}
