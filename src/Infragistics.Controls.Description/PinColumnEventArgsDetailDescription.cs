/*
 * Describes the payload of a column-pin event: the column involved, a target index and a pinned
 * flag. It also registers the matching metadata. Each setter stores its value and marks its own
 * property name dirty. The metadata reuses the WebBaseEventArgsDetailDescription entries, adds one
 * entry per property, and registers the column type's metadata so that the Column entry's type is
 * known to the context.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPinColumnEventArgsDetailDescription  : WebBaseEventArgsDetailDescription
    {
        private WebColumnTypeDescription _column;
        /// <summary>
        /// This is a double rather than an int, matching the "Number:double" entry for
        /// InsertAtIndex in the metadata.
        /// </summary>
        private double _insertAtIndex;
        private bool _isPinned;
        
        public override string Type
        {
            get { return "WebPinColumnEventArgsDetail"; }
        }
        
        [ClientName("column")]
        public WebColumnTypeDescription Column
        {
            get
            {
                return _column;
            }
            set
            {
                _column = value;
                // The string passed to MarkDirty is the C# property name "Column", not the client
                // name "column".
                MarkDirty("Column");
            }
        }
        
        [ClientName("insertAtIndex")]
        public double InsertAtIndex
        {
            get
            {
                return _insertAtIndex;
            }
            set
            {
                _insertAtIndex = value;
                MarkDirty("InsertAtIndex");
            }
        }
        
        [ClientName("isPinned")]
        public bool IsPinned
        {
            get
            {
                return _isPinned;
            }
            set
            {
                _isPinned = value;
                MarkDirty("IsPinned");
            }
        }
        
        [DontObfuscateAttribute]
		static bool __marshalByValue = true;

		[DontObfuscateAttribute]
		static string __marshalByValueAlias = "PinColumnEventArgsDetail";
    }


    public class WebPinColumnEventArgsDetailDescriptionMetadata  
    {
        
        static Dictionary<string, string> _metadata;
        
        static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}

			if (context.HasMetadata(_metadata))
				return;

			context.MarkSeen(_metadata);

            // This registers the type that the "ExportedType:WebColumnType" entry for Column
            // refers to.
            WebColumnTypeDescriptionMetadata.Register(context);
        
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            // Base entries are added first, so the keys set below replace any duplicates coming
            // from the base type.
            WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:PinColumnEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = @"Boolean";
			// Each key is the C# property name. The value gives its kind, for example
			// "Number:double" for InsertAtIndex and "Boolean" for IsPinned.
			metadata["Column"] = @"ExportedType:WebColumnType";
			metadata["InsertAtIndex"] = @"Number:double";
			metadata["IsPinned"] = @"Boolean";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The same string key ties together the factory, the metadata and the Type property.
            context.RegisterDescriptionConstructor("WebPinColumnEventArgsDetail", () => new WebPinColumnEventArgsDetailDescription());
            context.Register("WebPinColumnEventArgsDetail", _metadata);
        }
    }
}
