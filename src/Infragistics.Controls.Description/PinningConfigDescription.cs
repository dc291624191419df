/*
 * Describes a pinning configuration with one string for columns and one for rows, and registers
 * its metadata. Each setter stores its value and marks its property dirty. The metadata records
 * both strings as named string types and lists their allowed names. The class has no nested
 * description types, so EnsureMetadata registers no dependencies.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPinningConfigDescription  : Description
    {
        
        /// <summary>
        /// This is a plain string. Any value can be assigned, and the allowed names appear only in
        /// the metadata.
        /// </summary>
        private string _columns;
        private string _rows;
        
        public virtual string Type
        {
            get { return "WebPinningConfig"; }
        }
        
        [ClientName("columns")]
        public string Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
                MarkDirty("Columns");
            }
        }
        
        [ClientName("rows")]
        public string Rows
        {
            get
            {
                return _rows;
            }
            set
            {
                _rows = value;
                MarkDirty("Rows");
            }
        }
    }


    public class WebPinningConfigDescriptionMetadata  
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
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            metadata["__qualifiedNameTS"] = "String:PinningConfig";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = @"Boolean";
			// The "ExportedType:string:" form ties the string property to a named set of values.
			// The matching "@names" key lists those values separated by semicolons, so "Start;End"
			// gives exactly two names.
			metadata["Columns"] = @"ExportedType:string:ColumnPinningPosition";
			metadata["Columns@names"] = @"Start;End";
			metadata["Rows"] = @"ExportedType:string:RowPinningPosition";
			// Rows follows the same pattern, with two names: Top and Bottom.
			metadata["Rows@names"] = @"Top;Bottom";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // _metadata is filled by EnsureMetadata before the context receives it.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebPinningConfig", () => new WebPinningConfigDescription());
            context.Register("WebPinningConfig", _metadata);
        }
    }
}
