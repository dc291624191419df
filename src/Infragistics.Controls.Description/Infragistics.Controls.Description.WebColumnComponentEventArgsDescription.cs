/*
 * Describes the payload of a column component event as one Detail property holding a
 * WebColumnDescription. Assigning Detail stores it and then calls MarkDirty with "Detail", the
 * same key WebColumnComponentEventArgsDescriptionMetadata lists for it. Type returns the name
 * under which that metadata class registers this description's factory.
 */
using System;

namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebColumnComponentEventArgsDescription : Infragistics.Controls.Description.Description
    {
        private Infragistics.Controls.Description.WebColumnDescription _detail;
 

        public virtual string Type
        {
            get
            {
                return "WebColumnComponentEventArgs";
            }
        }

        public WebColumnComponentEventArgsDescription() : base()
        {
            
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("detail")
        ]
        public Infragistics.Controls.Description.WebColumnDescription Detail
        {
			get
			{
				return this._detail;
			}
			set
			{
				this._detail = value;
				this.MarkDirty("Detail");
			}
        }

	/// <summary>
	/// The alias text equals the part after "String:" in this type's __qualifiedNameTS metadata
	/// value, ColumnComponentEventArgs.
	/// </summary>
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	private static bool __marshalByValue = true;
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	private static string __marshalByValueAlias = "ColumnComponentEventArgs";
}
}
