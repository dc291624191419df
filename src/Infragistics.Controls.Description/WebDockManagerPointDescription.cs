/*
 * Holds a point as two doubles, X and Y. Each sits behind a property whose setter stores the value
 * and reports its name to MarkDirty.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDockManagerPointDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	public class WebDockManagerPointDescription : Description
	{
		

        /// <summary>
        /// Both coordinates start at 0, so an unset point reads (0, 0). Any double, including NaN
        /// or infinity, is stored without checks.
        /// </summary>
        private double _x;
        private double _y;

		
		public virtual System.String Type 
		{
			get
			{
				return "WebDockManagerPoint";
			}
		}


            public WebDockManagerPointDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the X property for a WebDockManagerPointDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("x")]
                
            public System.Double X
            {
                get
                {
                    return _x;
                }

                set
                {
                    _x = value;
                    // Setting X and then Y makes two MarkDirty calls, one per name, rather than
                    // one for the whole point.
                    MarkDirty("X");
                }
            }
            /// <summary>
            /// Gets or sets the Y property for a WebDockManagerPointDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("y")]
                
            public System.Double Y
            {
                get
                {
                    return _y;
                }

                set
                {
                    _y = value;
                    MarkDirty("Y");
                }
            }
	
    }
}
