namespace Infragistics.Controls.Description
{
    // Type: WebDockManagerResourceStringsDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	public class WebDockManagerResourceStringsDescription : Description
	{
		

        /// <summary>
        /// Each field holds display text for one label; null means no value has been set.
        /// </summary>
        private string _close;
        private string _pin;
        private string _unpin;
        private string _maximize;
        private string _minimize;
        private string _moreOptions;
        private string _moreTabs;
        private string _panes;
        private string _documents;

		
		/// <summary>
		/// Must equal the name used when registering this type.
		/// </summary>
		public virtual System.String Type 
		{
			get
			{
				return "WebDockManagerResourceStrings";
			}
		}


            public WebDockManagerResourceStringsDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the Close property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("close")]
                
            public System.String Close
            {
                get
                {
                    return _close;
                }

                set
                {
                    // Empty strings are stored as given, like any other value.
                    _close = value;
                    MarkDirty("Close");
                }
            }
            /// <summary>
            /// Gets or sets the Pin property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("pin")]
                
            public System.String Pin
            {
                get
                {
                    return _pin;
                }

                set
                {
                    _pin = value;
                    MarkDirty("Pin");
                }
            }
            /// <summary>
            /// Gets or sets the Unpin property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("unpin")]
                
            public System.String Unpin
            {
                get
                {
                    return _unpin;
                }

                set
                {
                    _unpin = value;
                    MarkDirty("Unpin");
                }
            }
            /// <summary>
            /// Gets or sets the Maximize property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("maximize")]
                
            public System.String Maximize
            {
                get
                {
                    return _maximize;
                }

                set
                {
                    _maximize = value;
                    MarkDirty("Maximize");
                }
            }
            /// <summary>
            /// Gets or sets the Minimize property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("minimize")]
                
            public System.String Minimize
            {
                get
                {
                    return _minimize;
                }

                set
                {
                    _minimize = value;
                    MarkDirty("Minimize");
                }
            }
            /// <summary>
            /// Gets or sets the MoreOptions property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("moreOptions")]
                
            public System.String MoreOptions
            {
                get
                {
                    return _moreOptions;
                }

                set
                {
                    _moreOptions = value;
                    MarkDirty("MoreOptions");
                }
            }
            /// <summary>
            /// Gets or sets the MoreTabs property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("moreTabs")]
                
            public System.String MoreTabs
            {
                get
                {
                    return _moreTabs;
                }

                set
                {
                    _moreTabs = value;
                    MarkDirty("MoreTabs");
                }
            }
            /// <summary>
            /// Gets or sets the Panes property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("panes")]
                
            public System.String Panes
            {
                get
                {
                    return _panes;
                }

                set
                {
                    _panes = value;
                    MarkDirty("Panes");
                }
            }
            /// <summary>
            /// Gets or sets the Documents property for a WebDockManagerResourceStringsDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("documents")]
                
            public System.String Documents
            {
                get
                {
                    return _documents;
                }

                set
                {
                    _documents = value;
                    MarkDirty("Documents");
                }
            }
	
    }
}
