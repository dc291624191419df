/*
 * Describes a grid cell's position as a row ID reference, a column ID and a row index, and
 * registers the matching metadata. Each setter stores its value and calls MarkDirty with the
 * property name. The metadata has no ExportedType entries, so EnsureMetadata only marks the
 * dictionary as seen and registers no dependencies before Register adds the constructor and the
 * dictionary.
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic; 
    using System.Runtime.CompilerServices; 
    using System; 
    
    #pragma warning disable 1591

    [global::System.Runtime.CompilerServices.DontHideAttribute]
    [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebGridCellIdentifierDescription : Description
    {
        /// <summary>
        /// Held as a string, while the metadata describes it as a DataRef entry linked to RowID
        /// rather than a plain string.
        /// </summary>
        private string _rowIDRef;
        /// <summary>
        /// Both int fields default to 0 until set, so a new description reports column 0 and row 0,
        /// not "unset".
        /// </summary>
        private int _columnID;
        private int _rowIndex;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static bool __marshalByValue = true;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static string __marshalByValueAlias = "GridCellIdentifier";

        public virtual string Type
        {
            get
            {
                return "WebGridCellIdentifier";
            }
        }

        public WebGridCellIdentifierDescription()
        {
            
        }

        /// <summary>
        /// Represents a reference to the Object that holds the ID of the row in a grid.
        /// </summary>
        [global::System.Runtime.CompilerServices.ClientNameAttribute("rowIDRef")]
        public string RowIDRef
        {
            get
            {
                return this._rowIDRef;
            }
            set
            {
                this._rowIDRef = value;
                // Called even when the same reference is assigned again.
                this.MarkDirty("RowIDRef");
            }
        }

        /// <summary>
        /// Represents the ID of a column in a grid.
        /// </summary>
        [global::System.Runtime.CompilerServices.ClientNameAttribute("columnID")]
        public int ColumnID
        {
            get
            {
                return this._columnID;
            }
            set
            {
                this._columnID = value;
                // No range check is made, so negative IDs are stored and marked dirty like any
                // other value.
                this.MarkDirty("ColumnID");
            }
        }

        /// <summary>
        /// Refers to the index of a row in a grid.
        /// </summary>
        [global::System.Runtime.CompilerServices.ClientNameAttribute("rowIndex")]
        public int RowIndex
        {
            get
            {
                return this._rowIndex;
            }
            set
            {
                this._rowIndex = value;
                // No range check is made, so a negative index is stored and marked dirty like any
                // other value.
                this.MarkDirty("RowIndex");
            }
        }
    }
    public class WebGridCellIdentifierDescriptionMetadata
    {
        private static Dictionary<string, string> _metadata = null;
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            // With no dependent types, marking is all that happens when the context has not seen
            // this dictionary yet.
            context.MarkSeen(_metadata);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridCellIdentifier";
			 // This DataRef entry has no type after it, unlike the ":object" DataRef entries in
			 // the other files.
			 metadata["RowIDRef"] = "(w:RowID,wf:RowID)DataRef"; 
			 // "Number:int" matches the int fields, in contrast to the "Number:double" entries on
			 // the grid directive.
			 metadata["ColumnID"] = "Number:int"; 
			 metadata["RowIndex"] = "Number:int"; 
        }

        /// <summary>
        /// Registers the WebGridCellIdentifierDescription type within the description context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // Registering again in the same context passes the same factory and the same shared
            // dictionary.
            context.RegisterDescriptionConstructor("WebGridCellIdentifier", () => new WebGridCellIdentifierDescription());
            context.Register("WebGridCellIdentifier", _metadata);
        }
    }
}
