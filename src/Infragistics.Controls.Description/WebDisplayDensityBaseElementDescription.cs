/*
 * Holds a display-density element's state as plain fields behind properties. Every setter stores
 * the value and then passes the property's own name to MarkDirty from the Description base class.
 * Type reports the fixed name under which WebDisplayDensityBaseElementDescriptionMetadata
 * registers this class's constructor.
 */
namespace Infragistics.Controls.Description
{
    // Type: WebDisplayDensityBaseElementDescription
	[System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebDisplayDensityBaseElementDescription  : Description
    {
        private string _displayDensity;
        
			/// <summary>
			/// Backs OnDensityChangedRef. The field name drops the Ref suffix, but the name given
			/// to MarkDirty and the metadata key both use OnDensityChangedRef.
			/// </summary>
			private string _onDensityChanged;

			
		public virtual System.String Type 
		{
			get
			{
				return "WebDisplayDensityBaseElement";
			}
		}


            public WebDisplayDensityBaseElementDescription() 
			{
			}

            /// <summary>
            /// Gets or sets the DisplayDensity property for a WebDisplayDensityBaseElementDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.ClientNameAttribute("displayDensity")]
                
            public System.String DisplayDensity
            {
                get
                {
                    return _displayDensity;
                }

                set
                {
                    _displayDensity = value;
                    // The string passed here is spelled exactly like the DisplayDensity key that
                    // the metadata class writes.
                    MarkDirty("DisplayDensity");
                }
            }
            /// <summary>
            /// Gets or sets the OnDensityChanged property for a WebDisplayDensityBaseElementDescription object.
            /// </summary>
            [System.Runtime.CompilerServices.NativePropertyAttribute]
												
   				[System.Runtime.CompilerServices.ClientNameAttribute("onDensityChangedRef")]
            public System.String OnDensityChangedRef
            {
                get
                {
                    return _onDensityChanged;
                }

					set
					{
						
						_onDensityChanged = value;
						MarkDirty("OnDensityChangedRef");
					}

            }
	
    }
}
