/*
 * Describes a dock-pane drag action built on WebPaneDragActionDescription: an action-type name, a
 * docking indicator and a target pane. Each is stored by a setter that calls MarkDirty with the
 * property's name. Type overrides the inherited virtual property, so an instance reports
 * WebDockPaneAction even when held as the base type.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDockPaneActionDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDockPaneActionDescription  : WebPaneDragActionDescription
    {
        /// <summary>
        /// All three fields start null, so ActionType, DockingIndicator and TargetPane read null
        /// until set.
        /// </summary>
        private string _actionType;
        
			private WebDockingIndicatorDescription _dockingIndicator;

			
			private WebDockManagerPaneDescription _targetPane;

		
		/// <summary>
		/// The returned name matches the one passed to RegisterDescriptionConstructor and
		/// context.Register in the metadata class.
		/// </summary>
		public override System.String Type 
		{
			get
			{
				return "WebDockPaneAction";
			}
		}


            public WebDockPaneActionDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the ActionType property for a WebDockPaneActionDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("actionType")]
                
            public System.String ActionType
            {
                get
                {
                    return _actionType;
                }

                set
                {
                    // ActionType is a free string here. The metadata lists four names for it, but
                    // this setter stores any value, including null.
                    _actionType = value;
                    MarkDirty("ActionType");
                }
            }
            /// <summary>
            /// Gets or sets the DockingIndicator property for a WebDockPaneActionDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("dockingIndicator")]
                
            public WebDockingIndicatorDescription DockingIndicator
            {
                get
                {
                    return _dockingIndicator;
                }

					set
					{
						
						_dockingIndicator = value;
						MarkDirty("DockingIndicator");
					}

            }
            /// <summary>
            /// Gets or sets the TargetPane property for a WebDockPaneActionDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("targetPane")]
                
            public WebDockManagerPaneDescription TargetPane
            {
                get
                {
                    return _targetPane;
                }

					set
					{
						
						_targetPane = value;
						MarkDirty("TargetPane");
					}

            }
	
    }
}
