/*
 * Describes the payload of a column-exporting event as one Detail property holding a
 * WebColumnExportingEventArgsDetailDescription. The setter stores it and calls MarkDirty with
 * "Detail", and Type returns the key WebColumnExportingEventArgsDescriptionMetadata registers this
 * class under.
 */
using System;

namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebColumnExportingEventArgsDescription : Infragistics.Controls.Description.Description
    {
        private Infragistics.Controls.Description.WebColumnExportingEventArgsDetailDescription _detail;
 

        public virtual string Type
        {
            get
            {
                return "WebColumnExportingEventArgs";
            }
        }

        public WebColumnExportingEventArgsDescription() : base()
        {
            
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("detail")
        ]
        public Infragistics.Controls.Description.WebColumnExportingEventArgsDetailDescription Detail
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
	/// The alias equals the name in this type's __qualifiedNameTS metadata,
	/// ColumnExportingEventArgs.
	/// </summary>
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	private static bool __marshalByValue = true;
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	private static string __marshalByValueAlias = "ColumnExportingEventArgs";
}
}
