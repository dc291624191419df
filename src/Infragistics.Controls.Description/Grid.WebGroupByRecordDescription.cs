/*
 * Describes one group record of a grouped grid: the sorting expression that formed it, its nesting
 * level, a records reference, the group value, its parent and child groups, a height and the
 * grouping column. GroupParent and Groups point back at the same type, so a tree of groups is
 * built from instances of this class. The metadata class tags each property. When a context does
 * not yet report this dictionary, it registers the sorting expression type, this type itself and
 * the column type, in that order.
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
    public class WebGroupByRecordDescription : Description
    {
        #region fields

        private WebSortingExpressionDescription _expression;
        /// <summary>
        /// Level is a double, tagged Number:double, and the setter accepts any value; no link to
        /// the depth of GroupParent is checked here.
        /// </summary>
        private System.Double _level;
        /// <summary>
        /// Held as a plain string, although the metadata tags it as a data reference.
        /// </summary>
        private System.String _recordsRef;
        private Object _value;
        /// <summary>
        /// Parent and children are separate references, and setting one does not update the other,
        /// so a child's GroupParent and its parent's Groups array are kept in step only by the
        /// caller.
        /// </summary>
        private WebGroupByRecordDescription _groupParent;
        private WebGroupByRecordDescription[] _groups;
        private System.Double _height;
        private WebColumnTypeDescription _column;

        #endregion

        #region Type
        public virtual string Type { get { return "WebGroupByRecord"; } }
        #endregion
        #region Properties

        [ClientName("expression")]
        public WebSortingExpressionDescription Expression
        {
            get => _expression;
            set
            {
                _expression = value;
                MarkDirty("Expression");
            }
        }

        [ClientName("level")]
        public double Level
        {
            get => _level;
            set
            {
                _level = value;
                MarkDirty("Level");
            }
        }

        [ClientName("recordsRef")]
        public string RecordsRef
        {
            get => _recordsRef;
            set
            {
                _recordsRef = value;
                MarkDirty("RecordsRef");
            }
        }

        [ClientName("value")]
        public Object Value
        {
            get => _value;
            set
            {
                _value = value;
                MarkDirty("Value");
            }
        }

        [ClientName("groupParent")]
        public WebGroupByRecordDescription GroupParent
        {
            get => _groupParent;
            set
            {
                _groupParent = value;
                MarkDirty("GroupParent");
            }
        }

        [ClientName("groups")]
        public WebGroupByRecordDescription[] Groups
        {
            get => _groups;
            set
            {
                _groups = value;
                MarkDirty("Groups");
            }
        }

        [ClientName("height")]
        public double Height
        {
            get => _height;
            set
            {
                _height = value;
                MarkDirty("Height");
            }
        }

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
        #endregion
        
        #region Metadata

        
        
        
        #endregion
    }

    public class WebGroupByRecordDescriptionMetadata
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
            // MarkSeen has to come before the nested Register call below, because the recursion
            // ends only if HasMetadata reports true for a dictionary already passed to MarkSeen.
            context.MarkSeen(_metadata);
            WebSortingExpressionDescriptionMetadata.Register(context);
            // Register calls EnsureMetadata again, which returns early, and then registers the
            // constructor and dictionary. Control comes back here for the column type, and the
            // outer Register then makes its own two registration calls for WebGroupByRecord as
            // well.
            Register(context);
            WebColumnTypeDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupByRecord";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Expression"] = "ExportedType:WebSortingExpression";
            metadata["Level"] = "Number:double";
            metadata["RecordsRef"] = "(w:Records,wf:Records)DataRef:object";
            metadata["Value"] = "Unknown";
            // Both the parent and the children refer to WebGroupByRecord, the name registered
            // below, which is why EnsureMetadata registers this type as its own dependency.
            metadata["GroupParent"] = "ExportedType:WebGroupByRecord";
            metadata["Groups"] = "Array:WebGroupByRecordDescription:GroupByRecord";
            metadata["Height"] = "Number:double";
            metadata["Column"] = "ExportedType:WebColumnType";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupByRecord", () => new WebGroupByRecordDescription());
            context.Register("WebGroupByRecord", _metadata!);
        }

        #endregion
    }

}
