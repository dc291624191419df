/*
 * Describes the payload of a row-pin event: a row identifier, the row, a target index and a pinned
 * flag. It also registers the matching metadata. Unlike the column-pin detail, this one derives
 * from WebCancelableEventArgsDetailDescription, and its metadata starts from that type's entries.
 * EnsureMetadata registers the row type's metadata because the Row entry refers to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPinRowEventArgsDetailDescription  : WebCancelableEventArgsDetailDescription
    {
        /// <summary>
        /// The identifier is typed as object, so any value can be stored. The metadata records it
        /// only as "Unknown".
        /// </summary>
        private object _rowID;
        private WebRowTypeDescription _row;
        private double _insertAtIndex;
        private bool _isPinned;
        
        public override string Type
        {
            get { return "WebPinRowEventArgsDetail"; }
        }
        
        [ClientName("rowID")]
        public object RowID
        {
            get
            {
                return _rowID;
            }
            set
            {
                _rowID = value;
                // Each setter passes its C# property name to MarkDirty, here "RowID" rather than
                // the client name "rowID".
                MarkDirty("RowID");
            }
        }
        
        [ClientName("row")]
        public WebRowTypeDescription Row
        {
            get
            {
                return _row;
            }
            set
            {
                _row = value;
                MarkDirty("Row");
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
		static string __marshalByValueAlias = "PinRowEventArgsDetail";
    }


    public class WebPinRowEventArgsDetailDescriptionMetadata  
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

            // Only WebRowType is registered as a dependency. RowID is described as "Unknown" and
            // has no description type to register.
            WebRowTypeDescriptionMetadata.Register(context);
        
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            // Base entries go first, so the assignments below overwrite shared keys such as
            // __qualifiedNameTS.
            WebCancelableEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:PinRowEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = @"Boolean";
			metadata["RowID"] = @"Unknown";
			metadata["Row"] = @"ExportedType:WebRowType";
			metadata["InsertAtIndex"] = @"Number:double";
			metadata["IsPinned"] = @"Boolean";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // EnsureMetadata must precede the registrations so that _metadata has been filled.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebPinRowEventArgsDetail", () => new WebPinRowEventArgsDetailDescription());
            context.Register("WebPinRowEventArgsDetail", _metadata);
        }
    }
}
