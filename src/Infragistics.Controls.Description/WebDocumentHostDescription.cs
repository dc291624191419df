/*
 * Describes a document host as a pane description with an id, a pane type name, a root split pane
 * and a size. It extends WebDockManagerPaneDescription and overrides Type, so a host stored in a
 * pane-typed property such as DraggedPane still reports WebDocumentHost. Every setter stores its
 * value and calls MarkDirty with the property's own name.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDocumentHostDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	public class WebDocumentHostDescription : WebDockManagerPaneDescription
	{
		/// <summary>
		/// The alias matches the part after String: in the __qualifiedNameTS entry that
		/// WebDocumentHostDescriptionMetadata writes.
		/// </summary>
		[System.Runtime.CompilerServices.DontObfuscateAttribute]
		private static bool __marshalByValue = true;
		[System.Runtime.CompilerServices.DontObfuscateAttribute]
		private static System.String __marshalByValueAlias = "DocumentHost";

        private string _id;
        /// <summary>
        /// A free string. The metadata lists four pane-type names, DocumentHost among them, but
        /// nothing here sets PaneType automatically, so it stays null until assigned.
        /// </summary>
        private string _paneType;
        
			private WebSplitPaneDescription _rootPane;

			/// <summary>
			/// Starts at 0 and accepts any double, negative or NaN included, without a check.
			/// </summary>
			private double _size;

		
		public override System.String Type 
		{
			get
			{
				return "WebDocumentHost";
			}
		}


            public WebDocumentHostDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the Id property for a WebDocumentHostDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("id")]
                
            public System.String Id
            {
                get
                {
                    return _id;
                }

                set
                {
                    _id = value;
                    MarkDirty("Id");
                }
            }
            /// <summary>
            /// Gets or sets the PaneType property for a WebDocumentHostDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("paneType")]
                
            public System.String PaneType
            {
                get
                {
                    return _paneType;
                }

                set
                {
                    _paneType = value;
                    MarkDirty("PaneType");
                }
            }
            /// <summary>
            /// Gets or sets the RootPane property for a WebDocumentHostDescription object.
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
						
						// The split pane is kept by reference, so edits inside it do not reach
						// this setter or mark RootPane again.
						_rootPane = value;
						MarkDirty("RootPane");
					}

            }
            /// <summary>
            /// Gets or sets the Size property for a WebDocumentHostDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("size")]
                
            public System.Double Size
            {
                get
                {
                    return _size;
                }

                set
                {
                    _size = value;
                    MarkDirty("Size");
                }
            }
	
    }
}
