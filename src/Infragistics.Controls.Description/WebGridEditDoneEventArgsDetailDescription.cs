/*
 * Describes the payload of a grid edit-done event: the row and cell identifiers, the row data, the
 * old and new values, the column, the owning grid and two flags. Each setter stores its value and
 * then passes its property name to MarkDirty. The metadata class starts its dictionary from the
 * base event-detail metadata and then adds or overrides keys for these nine properties. The first
 * time a context sees this type, it also registers the cell identifier, column and grid metadata
 * that those properties refer to. Register adds the constructor under
 * "WebGridEditDoneEventArgsDetail".
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridEditDoneEventArgsDetailDescription : WebBaseEventArgsDetailDescription
    {
        /// <summary>
        /// The values typed Object here are recorded as Unknown in the metadata.
        /// </summary>
        private Object _rowID;
        private WebGridCellIdentifierDescription _cellID;
        private Object _rowData;
        private Object _oldValue;
        private Object _newValue;
        private WebColumnDescription _column;
        private WebGridDescription _owner;
        private Boolean _isAddRow;
        private Boolean _valid;
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridEditDoneEventArgsDetail";

        /// <summary>
        /// Overrides the base Type. The derived edit-event detail overrides it again, so an
        /// instance reports its most derived name.
        /// </summary>
        public override String Type 
        {
            get 
            { 
                return "WebGridEditDoneEventArgsDetail"; 
            }
        }
        
        public WebGridEditDoneEventArgsDetailDescription()
            : base()
        {
            
        }
        
        [ClientName("rowID")]
        public Object RowID
        {
            get
            {
                return _rowID;
            }
            set
            {
                _rowID = value;
                // Every setter in this class follows the same order: store the value, then report
                // the property name. Reporting happens on every assignment, including one that
                // repeats the same value.
                MarkDirty("RowID");
            }
        }
    
        [ClientName("cellID")]
        public WebGridCellIdentifierDescription CellID
        {
            get
            {
                return _cellID;
            }
            set
            {
                _cellID = value;
                MarkDirty("CellID");
            }
        }
    
        [ClientName("rowData")]
        public Object RowData
        {
            get
            {
                return _rowData;
            }
            set
            {
                _rowData = value;
                MarkDirty("RowData");
            }
        }
    
        [ClientName("oldValue")]
        public Object OldValue
        {
            get
            {
                return _oldValue;
            }
            set
            {
                _oldValue = value;
                MarkDirty("OldValue");
            }
        }
    
        [ClientName("newValue")]
        public Object NewValue
        {
            get
            {
                return _newValue;
            }
            set
            {
                _newValue = value;
                MarkDirty("NewValue");
            }
        }
    
        [ClientName("column")]
        public WebColumnDescription Column
        {
            get
            {
                return _column;
            }
            set
            {
                _column = value;
                MarkDirty("Column");
            }
        }
    
        [ClientName("owner")]
        public WebGridDescription Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
                MarkDirty("Owner");
            }
        }
    
        [ClientName("isAddRow")]
        public Boolean IsAddRow
        {
            get
            {
                return _isAddRow;
            }
            set
            {
                _isAddRow = value;
                MarkDirty("IsAddRow");
            }
        }
    
        [ClientName("valid")]
        public Boolean Valid
        {
            get
            {
                return _valid;
            }
            set
            {
                _valid = value;
                MarkDirty("Valid");
            }
        }
    }

    public class WebGridEditDoneEventArgsDetailDescriptionMetadata
    { 
        private static Dictionary<String, String> _metadata;
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
        	{
        		_metadata = new Dictionary<String, String>();
        	    FillMetadata(_metadata);
        	}
        	if (context.HasMetadata(_metadata))
        	{
        		return;
        	}
        	context.MarkSeen(_metadata);
            // These three registrations match the ExportedType entries for CellID, Column and
            // Owner. They run only on a context's first call, after MarkSeen, so a cycle that
            // comes back through the grid metadata ends at the HasMetadata check.
            WebGridCellIdentifierDescriptionMetadata.Register(context);
            WebColumnDescriptionMetadata.Register(context);
            WebGridDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            // The base keys are copied first so that the assignments below win on any shared key.
            // The indexer replaces an existing entry instead of throwing.
            WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:GridEditDoneEventArgsDetail";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            // RowID, RowData, OldValue and NewValue are typed Object and recorded as Unknown; the
            // two flags are recorded as Boolean.
            metadata["RowID"] = "Unknown";
            metadata["CellID"] = "ExportedType:WebGridCellIdentifier";
            metadata["RowData"] = "Unknown";
            metadata["OldValue"] = "Unknown";
            metadata["NewValue"] = "Unknown";
            metadata["Column"] = "ExportedType:WebColumn";
            metadata["Owner"] = "ExportedType:WebGrid";
            metadata["IsAddRow"] = "Boolean";
            metadata["Valid"] = "Boolean";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The constructor and the metadata are registered on every call, even when
            // EnsureMetadata returned early for a context that had already seen this dictionary.
            context.RegisterDescriptionConstructor("WebGridEditDoneEventArgsDetail", () => { return new WebGridEditDoneEventArgsDetailDescription(); });
            context.Register("WebGridEditDoneEventArgsDetail", _metadata);
        }
    }
}
