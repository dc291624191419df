/*
 * Carries the details of a column-exporting event: the column's header, field and index, the grid,
 * and two flags. It extends WebBaseEventArgsDetailDescription and overrides its Type. Each setter
 * stores the value and calls MarkDirty with the property name, which matches a key in
 * WebColumnExportingEventArgsDetailDescriptionMetadata.
 */
using System;

namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebColumnExportingEventArgsDetailDescription : Infragistics.Controls.Description.WebBaseEventArgsDetailDescription
    {
        private string _header;
        private string _field;
        /// <summary>
        /// Held as a double to match the "Number:double" descriptor, so a value such as 2.5 is
        /// stored as given and nothing rounds or checks it.
        /// </summary>
        private double _columnIndex;
        /// <summary>
        /// Cancel and SkipFormatter start as false, and reading them cannot tell false from a value
        /// that was never assigned.
        /// </summary>
        private bool _cancel;
        private bool _skipFormatter;
        /// <summary>
        /// A nested WebGridTypeDescription, whose metadata is registered when this detail type's
        /// metadata first reaches a context.
        /// </summary>
        private Infragistics.Controls.Description.WebGridTypeDescription _grid;
 

        /// <summary>
        /// Overrides the base Type, so code holding this object as a
        /// WebBaseEventArgsDetailDescription still gets "WebColumnExportingEventArgsDetail".
        /// </summary>
        public override string Type
        {
            get
            {
                return "WebColumnExportingEventArgsDetail";
            }
        }

        public WebColumnExportingEventArgsDetailDescription() : base()
        {
            
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("header")
        ]
        public string Header
        {
			get
			{
				return this._header;
			}
			set
			{
				this._header = value;
				this.MarkDirty("Header");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("field")
        ]
        public string Field
        {
			get
			{
				return this._field;
			}
			set
			{
				this._field = value;
				this.MarkDirty("Field");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("columnIndex")
        ]
        public double ColumnIndex
        {
			get
			{
				return this._columnIndex;
			}
			set
			{
				this._columnIndex = value;
				this.MarkDirty("ColumnIndex");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("cancel")
        ]
        public bool Cancel
        {
			get
			{
				return this._cancel;
			}
			set
			{
				this._cancel = value;
				this.MarkDirty("Cancel");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("skipFormatter")
        ]
        public bool SkipFormatter
        {
			get
			{
				return this._skipFormatter;
			}
			set
			{
				this._skipFormatter = value;
				this.MarkDirty("SkipFormatter");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("grid")
        ]
        public Infragistics.Controls.Description.WebGridTypeDescription Grid
        {
			get
			{
				return this._grid;
			}
			set
			{
				this._grid = value;
				this.MarkDirty("Grid");
			}
        }

	/// <summary>
	/// The alias matches the name in the __qualifiedNameTS entry that this type's metadata writes.
	/// </summary>
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	private static bool __marshalByValue = true;
	[System.Runtime.CompilerServices.DontObfuscateAttribute]
	private static string __marshalByValueAlias = "ColumnExportingEventArgsDetail";
}
}
