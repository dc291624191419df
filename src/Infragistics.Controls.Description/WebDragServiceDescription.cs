/*
 * Description with no properties of its own. Type returns WebDragService, the name under which its
 * metadata class registers the constructor.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDragServiceDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDragServiceDescription  : Description
    {
        

		
		public virtual System.String Type 
		{
			get
			{
				return "WebDragService";
			}
		}


            public WebDragServiceDescription() 
			{
			}
	
    }
}
