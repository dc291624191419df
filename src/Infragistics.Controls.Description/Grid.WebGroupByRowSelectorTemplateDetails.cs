/*
 * Describes the details passed to a group-by row selector template: how many rows are selected,
 * how many there are in total, and the group record the selector belongs to. The metadata class
 * tags the two counts as doubles and the group row as an exported WebGroupByRecord. It registers
 * the record type first, and that registration in turn brings in the sorting expression and column
 * type descriptions.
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
    public class WebGroupByRowSelectorTemplateDetailsDescription : Description
    {
        #region fields

        /// <summary>
        /// The counts are doubles, not integers, and the setters check no range, so nothing here
        /// keeps SelectedCount between zero and TotalCount.
        /// </summary>
        private System.Double _selectedCount;
        private System.Double _totalCount;
        private WebGroupByRecordDescription _groupRow;

        #endregion

        #region Type
        public virtual string Type { get { return "WebGroupByRowSelectorTemplateDetails"; } }
        #endregion
        #region Properties

        [ClientName("selectedCount")]
        public double SelectedCount
        {
            get => _selectedCount;
            set
            {
                _selectedCount = value;
                MarkDirty("SelectedCount");
            }
        }

        [ClientName("totalCount")]
        public double TotalCount
        {
            get => _totalCount;
            set
            {
                _totalCount = value;
                MarkDirty("TotalCount");
            }
        }

        [ClientName("groupRow")]
        public WebGroupByRecordDescription GroupRow
        {
            get => _groupRow;
            set
            {
                // GroupRow holds a reference to a record description, so edits made later inside
                // that record do not run this setter.
                _groupRow = value;
                MarkDirty("GroupRow");
            }
        }
        #endregion
        
        #region Metadata

        
        
        
        #endregion
    }

    public class WebGroupByRowSelectorTemplateDetailsDescriptionMetadata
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
            // Registering the record type runs its own chain, WebSortingExpression, then
            // WebGroupByRecord itself, then WebColumnType, all before Register adds this type's
            // constructor and dictionary.
            WebGroupByRecordDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupByRowSelectorTemplateDetails";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["SelectedCount"] = "Number:double";
            // TotalCount shares the Number:double tag with SelectedCount, matching the C# double
            // type of both fields.
            metadata["TotalCount"] = "Number:double";
            metadata["GroupRow"] = "ExportedType:WebGroupByRecord";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupByRowSelectorTemplateDetails", () => new WebGroupByRowSelectorTemplateDetailsDescription());
            context.Register("WebGroupByRowSelectorTemplateDetails", _metadata!);
        }

        #endregion
    }

}
