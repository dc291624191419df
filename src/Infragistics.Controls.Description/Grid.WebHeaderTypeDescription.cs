/*
 * Describes a grid column header: the column it belongs to, its display density, its sort state
 * and direction, whether it can be and is selected, and a title flag. Density and SortDirection
 * are plain strings in C#. Their allowed names live only in the metadata, as semicolon-separated
 * @names entries beside each enum-style tag. The metadata class registers the column type as its
 * one dependency before registering WebHeaderType.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Chart;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Events;
using Infragistics.Controls.Exporting;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Infragistics.Controls.Menus;
#nullable enable
namespace Infragistics.Controls.Description
{

    [DontObfuscate]
    [DontHide]
    public class WebHeaderTypeDescription : Description
    {
        #region fields

        private WebColumnTypeDescription _column;
        /// <summary>
        /// Stored as any string; the setter does not check it against Comfortable, Cosy or Compact
        /// from the Density@names entry.
        /// </summary>
        private System.String _density;
        /// <summary>
        /// Sorted and SortDirection are separate fields, and setting one does not change the other,
        /// so a header can hold Sorted true with SortDirection None.
        /// </summary>
        private System.Boolean _sorted;
        /// <summary>
        /// Each flag is stored on its own and raises its own MarkDirty key when assigned.
        /// </summary>
        private System.Boolean _selectable;
        private System.Boolean _selected;
        private System.Boolean _title;
        private System.String _sortDirection;

        #endregion

        #region Type
        public virtual string Type { get { return "WebHeaderType"; } }
        #endregion
        #region Properties

        [ClientName("column")]
        public WebColumnTypeDescription Column
        {
            get => _column;
            set
            {
                _column = value;
                MarkDirty("Column");
            }
        }

        [ClientName("density")]
        public string Density
        {
            get => _density;
            set
            {
                _density = value;
                MarkDirty("Density");
            }
        }

        [ClientName("sorted")]
        public bool Sorted
        {
            get => _sorted;
            set
            {
                _sorted = value;
                MarkDirty("Sorted");
            }
        }

        [ClientName("selectable")]
        public bool Selectable
        {
            get => _selectable;
            set
            {
                _selectable = value;
                MarkDirty("Selectable");
            }
        }

        [ClientName("selected")]
        public bool Selected
        {
            get => _selected;
            set
            {
                _selected = value;
                MarkDirty("Selected");
            }
        }

        [ClientName("title")]
        public bool Title
        {
            get => _title;
            set
            {
                _title = value;
                MarkDirty("Title");
            }
        }

        [ClientName("sortDirection")]
        public string SortDirection
        {
            get => _sortDirection;
            set
            {
                // As with Density, any string is accepted; None, Asc and Desc appear only in
                // SortDirection@names.
                _sortDirection = value;
                MarkDirty("SortDirection");
            }
        }
        #endregion
        
        #region Metadata

        
        
        
        #endregion
    }

    public class WebHeaderTypeDescriptionMetadata
    {
        #region Equality Members

        #endregion

        #region GetHashCode


    
        #endregion

        #region Clone


        #endregion

        #region EnsureMetadata


        static Dictionary<string, string>? _metadata;

        static void EnsureMetadata(TypeDescriptionContext context)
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
            context.MarkSeen(_metadata);
            // The column reference is the only property with a description type, so the column
            // type is the only dependency registered.
            WebColumnTypeDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:HeaderType";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Column"] = "ExportedType:WebColumnType";
            // The enum tags read ExportedType:string: followed by a client enum name,
            // DisplayDensity here and SortingDirection below, pairing string storage with that
            // name.
            metadata["Density"] = "ExportedType:string:DisplayDensity";
            // Names are separated by semicolons, so adding a density name means appending it to
            // this string after a semicolon.
            metadata["Density@names"] = "Comfortable;Cosy;Compact";
            metadata["Sorted"] = "Boolean";
            metadata["Selectable"] = "Boolean";
            metadata["Selected"] = "Boolean";
            metadata["Title"] = "Boolean";
            metadata["SortDirection"] = "ExportedType:string:SortingDirection";
            metadata["SortDirection@names"] = "None;Asc;Desc";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebHeaderType", () => new WebHeaderTypeDescription());
            context.Register("WebHeaderType", _metadata!);
        }

        #endregion
    }

}
