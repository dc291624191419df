/*
 * Describes a dock manager layout as one root split pane plus an array of floating split panes.
 * Each is stored behind a property whose setter calls MarkDirty with the property's name.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDockManagerLayoutDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	public class WebDockManagerLayoutDescription : Description
	{
		/// <summary>
		/// The alias matches the part after String: in this type's __qualifiedNameTS metadata
		/// entry.
		/// </summary>
		[System.Runtime.CompilerServices.DontObfuscateAttribute]
		private static bool __marshalByValue = true;
		[System.Runtime.CompilerServices.DontObfuscateAttribute]
		private static System.String __marshalByValueAlias = "DockManagerLayout";

        private WebSplitPaneDescription _rootPane;
        /// <summary>
        /// Starts null, so FloatingPanes reads null rather than an empty array until it is set.
        /// </summary>
        private WebSplitPaneDescription[] _floatingPanes;

		
		public virtual System.String Type 
		{
			get
			{
				return "WebDockManagerLayout";
			}
		}


            public WebDockManagerLayoutDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the RootPane property for a WebDockManagerLayoutDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("rootPane")]
                
            public WebSplitPaneDescription RootPane
            {
                get
                {
                    return _rootPane;
                }

                set
                {
                    _rootPane = value;
                    MarkDirty("RootPane");
                }
            }
            /// <summary>
            /// Gets or sets the FloatingPanes property for a WebDockManagerLayoutDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("floatingPanes")]
                
            public WebSplitPaneDescription[] FloatingPanes
            {
                get
                {
                    return _floatingPanes;
                }

                set
                {
                    // The array is kept by reference. Replacing or editing its elements in place
                    // skips this setter, so only assigning a new array reaches MarkDirty.
                    _floatingPanes = value;
                    MarkDirty("FloatingPanes");
                }
            }
	
    }
}
