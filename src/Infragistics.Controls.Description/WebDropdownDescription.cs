namespace Infragistics.Controls.Description
{
    // Type: WebDropdownDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDropdownDescription  : Description
    {
        /// <summary>
        /// Flags default to false and Distance to 0 until set.
        /// </summary>
        private bool _keepOpenOnSelect;
        private bool _open;
        private string _placement;
        private string _positionStrategy;
        private string _scrollStrategy;
        private bool _flip;
        /// <summary>
        /// Any double is stored; no range is enforced here.
        /// </summary>
        private double _distance;
        private bool _keepOpenOnOutsideClick;
        private bool _sameWidth;
        private string _size;
        
			/// <summary>
			/// Backs ChangeRef and holds a handler reference name rather than the change data.
			/// </summary>
			private string _change;

		
		/// <summary>
		/// Must equal the name used when registering this type.
		/// </summary>
		public virtual System.String Type 
		{
			get
			{
				return "WebDropdown";
			}
		}


            public WebDropdownDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the KeepOpenOnSelect property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("keepOpenOnSelect")]
                
            public System.Boolean KeepOpenOnSelect
            {
                get
                {
                    return _keepOpenOnSelect;
                }

                set
                {
                    _keepOpenOnSelect = value;
                    MarkDirty("KeepOpenOnSelect");
                }
            }
            /// <summary>
            /// Gets or sets the Open property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("open")]
                
            public System.Boolean Open
            {
                get
                {
                    return _open;
                }

                set
                {
                    // Stored and marked dirty like any other property; setting it here does not
                    // open or close anything by itself.
                    _open = value;
                    MarkDirty("Open");
                }
            }
            /// <summary>
            /// Gets or sets the Placement property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("placement")]
                
            public System.String Placement
            {
                get
                {
                    return _placement;
                }

                // Placement, PositionStrategy and ScrollStrategy are stored as free strings, with
                // no validation in this class.
                set
                {
                    _placement = value;
                    MarkDirty("Placement");
                }
            }
            /// <summary>
            /// Gets or sets the PositionStrategy property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("positionStrategy")]
                
            public System.String PositionStrategy
            {
                get
                {
                    return _positionStrategy;
                }

                set
                {
                    _positionStrategy = value;
                    MarkDirty("PositionStrategy");
                }
            }
            /// <summary>
            /// Gets or sets the ScrollStrategy property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("scrollStrategy")]
                
            public System.String ScrollStrategy
            {
                get
                {
                    return _scrollStrategy;
                }

                set
                {
                    _scrollStrategy = value;
                    MarkDirty("ScrollStrategy");
                }
            }
            /// <summary>
            /// Gets or sets the Flip property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("flip")]
                
            public System.Boolean Flip
            {
                get
                {
                    return _flip;
                }

                set
                {
                    _flip = value;
                    MarkDirty("Flip");
                }
            }
            /// <summary>
            /// Gets or sets the Distance property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("distance")]
                
            public System.Double Distance
            {
                get
                {
                    return _distance;
                }

                set
                {
                    _distance = value;
                    MarkDirty("Distance");
                }
            }
            /// <summary>
            /// Gets or sets the KeepOpenOnOutsideClick property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("keepOpenOnOutsideClick")]
                
            public System.Boolean KeepOpenOnOutsideClick
            {
                get
                {
                    return _keepOpenOnOutsideClick;
                }

                set
                {
                    _keepOpenOnOutsideClick = value;
                    MarkDirty("KeepOpenOnOutsideClick");
                }
            }
            /// <summary>
            /// Gets or sets the SameWidth property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("sameWidth")]
                
            public System.Boolean SameWidth
            {
                get
                {
                    return _sameWidth;
                }

                set
                {
                    _sameWidth = value;
                    MarkDirty("SameWidth");
                }
            }
            /// <summary>
            /// Gets or sets the Size property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("size")]
                
            public System.String Size
            {
                get
                {
                    return _size;
                }

                set
                {
                    // This Size is a string, unlike the numeric Size on the document host.
                    _size = value;
                    MarkDirty("Size");
                }
            }
            /// <summary>
            /// Gets or sets the Change property for a WebDropdownDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.NativePropertyAttribute]
															
   				[System.Runtime.CompilerServices.ClientNameAttribute("changeRef")]
            public System.String ChangeRef
            {
                get
                {
                    return _change;
                }

					// Native property, so the value is passed as a reference name under changeRef.
					set
					{
						
						_change = value;
						MarkDirty("ChangeRef");
					}

            }
	
    }
}
