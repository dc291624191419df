/*
 * Describes a docking indicator as a position name and a root flag. Each sits behind a property
 * whose setter stores the value and calls MarkDirty with the property's name.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDockingIndicatorDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDockingIndicatorDescription  : Description
    {
        /// <summary>
        /// Position starts null and IsRoot starts false. The setter accepts any string, not only
        /// the nine names the metadata lists for Position.
        /// </summary>
        private string _position;
        private bool _isRoot;

		
		/// <summary>
		/// Returns WebDockingIndicator, the name under which the metadata class registers this
		/// constructor.
		/// </summary>
		public virtual System.String Type 
		{
			get
			{
				return "WebDockingIndicator";
			}
		}


            public WebDockingIndicatorDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the Position property for a WebDockingIndicatorDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("position")]
                
            public System.String Position
            {
                get
                {
                    return _position;
                }

                set
                {
                    _position = value;
                    MarkDirty("Position");
                }
            }
            /// <summary>
            /// Gets or sets the IsRoot property for a WebDockingIndicatorDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("isRoot")]
                
            public System.Boolean IsRoot
            {
                get
                {
                    return _isRoot;
                }

                set
                {
                    _isRoot = value;
                    MarkDirty("IsRoot");
                }
            }
	
    }
}
