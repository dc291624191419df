/*
 * Carries a dock manager's state as nine fields behind properties: the layout, pane references for
 * the dragged, active and maximized panes, a drop point, resource strings, and three boolean
 * switches. Each setter stores the value and passes the property's own name to MarkDirty from the
 * Description base. The same names are the keys that WebDockManagerDescriptionMetadata writes for
 * these properties. The nested description types used here are the ones that metadata class
 * registers as referenced types.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDockManagerDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDockManagerDescription  : Description
    {
        /// <summary>
        /// Reference-typed fields start null and stay null until their setter runs. The getters
        /// return them as they are, and no default object is created.
        /// </summary>
        private WebDockManagerLayoutDescription _layout;
        private WebDockManagerPaneDescription _draggedPane;
        private WebDockManagerPointDescription _dropPosition;
        private WebContentPaneDescription _activePane;
        /// <summary>
        /// The three bool fields start false, so AllowMaximize, AllowFloatingPanesResize and
        /// DisableKeyboardNavigation read false until set.
        /// </summary>
        private bool _allowMaximize;
        private WebDockManagerPaneDescription _maximizedPane;
        private WebDockManagerResourceStringsDescription _resourceStrings;
        private bool _allowFloatingPanesResize;
        private bool _disableKeyboardNavigation;

		
		/// <summary>
		/// Virtual, so a subclass can report another name. The string matches the name under which
		/// Register in the metadata class adds this class's constructor.
		/// </summary>
		public virtual System.String Type 
		{
			get
			{
				return "WebDockManager";
			}
		}


            public WebDockManagerDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the Layout property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("layout")]
                
            public WebDockManagerLayoutDescription Layout
            {
                get
                {
                    return _layout;
                }

                set
                {
                    // The layout object is stored by reference. Later changes made inside it do
                    // not pass through this setter, so Layout is not marked again for them.
                    _layout = value;
                    // MarkDirty runs on every set, even when the new value equals the old one,
                    // because the setter does not compare them.
                    MarkDirty("Layout");
                }
            }
            /// <summary>
            /// Gets or sets the DraggedPane property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("draggedPane")]
                
            public WebDockManagerPaneDescription DraggedPane
            {
                get
                {
                    return _draggedPane;
                }

                set
                {
                    // DraggedPane and MaximizedPane share the WebDockManagerPaneDescription type,
                    // while ActivePane is declared as WebContentPaneDescription; this matches
                    // their separate ExportedType entries in the metadata.
                    _draggedPane = value;
                    MarkDirty("DraggedPane");
                }
            }
            /// <summary>
            /// Gets or sets the DropPosition property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("dropPosition")]
                
            public WebDockManagerPointDescription DropPosition
            {
                get
                {
                    return _dropPosition;
                }

                set
                {
                    // DropPosition holds a point description with X and Y doubles. Assigning null
                    // clears it, and that assignment is still passed to MarkDirty.
                    _dropPosition = value;
                    MarkDirty("DropPosition");
                }
            }
            /// <summary>
            /// Gets or sets the ActivePane property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("activePane")]
                
            public WebContentPaneDescription ActivePane
            {
                get
                {
                    return _activePane;
                }

                set
                {
                    _activePane = value;
                    MarkDirty("ActivePane");
                }
            }
            /// <summary>
            /// Gets or sets the AllowMaximize property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("allowMaximize")]
                
            public System.Boolean AllowMaximize
            {
                get
                {
                    return _allowMaximize;
                }

                set
                {
                    // A plain bool with no link in this class to MaximizedPane. Setting it to
                    // false leaves any stored MaximizedPane in place.
                    _allowMaximize = value;
                    MarkDirty("AllowMaximize");
                }
            }
            /// <summary>
            /// Gets or sets the MaximizedPane property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("maximizedPane")]
                
            public WebDockManagerPaneDescription MaximizedPane
            {
                get
                {
                    return _maximizedPane;
                }

                set
                {
                    _maximizedPane = value;
                    MarkDirty("MaximizedPane");
                }
            }
            /// <summary>
            /// Gets or sets the ResourceStrings property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("resourceStrings")]
                
            public WebDockManagerResourceStringsDescription ResourceStrings
            {
                get
                {
                    return _resourceStrings;
                }

                set
                {
                    // ResourceStrings groups the nine label strings of
                    // WebDockManagerResourceStringsDescription. Replacing the whole object marks
                    // only ResourceStrings here.
                    _resourceStrings = value;
                    MarkDirty("ResourceStrings");
                }
            }
            /// <summary>
            /// Gets or sets the AllowFloatingPanesResize property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("allowFloatingPanesResize")]
                
            public System.Boolean AllowFloatingPanesResize
            {
                get
                {
                    return _allowFloatingPanesResize;
                }

                set
                {
                    _allowFloatingPanesResize = value;
                    MarkDirty("AllowFloatingPanesResize");
                }
            }
            /// <summary>
            /// Gets or sets the DisableKeyboardNavigation property for a WebDockManagerDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("disableKeyboardNavigation")]
                
            public System.Boolean DisableKeyboardNavigation
            {
                get
                {
                    return _disableKeyboardNavigation;
                }

                set
                {
                    // The name given to MarkDirty is spelled exactly like the
                    // DisableKeyboardNavigation metadata key, as every setter in this class keeps
                    // it.
                    _disableKeyboardNavigation = value;
                    MarkDirty("DisableKeyboardNavigation");
                }
            }
	
    }
}
