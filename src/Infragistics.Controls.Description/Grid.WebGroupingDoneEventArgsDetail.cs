/*
 * Describes the detail of a grouping-done event: the sorting expressions in force and the columns
 * that were grouped and ungrouped, on top of what WebBaseEventArgsDetailDescription provides. The
 * metadata class fills its dictionary with the base type's entries first and then adds or
 * overwrites keys. It registers the sorting expression and column description types as
 * dependencies. Because Type is an override, code that reads Type through the base class gets
 * WebGroupingDoneEventArgsDetail.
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
    public class WebGroupingDoneEventArgsDetailDescription : WebBaseEventArgsDetailDescription
    {
        #region fields

        /// <summary>
        /// Typed to the sorting expression description, which is the base of
        /// WebGroupingExpressionDescription, so the array can hold either kind of element.
        /// </summary>
        private WebSortingExpressionDescription[] _expressions;
        /// <summary>
        /// Two separate arrays, each replaced wholesale through its setter; editing an element does
        /// not call MarkDirty.
        /// </summary>
        private WebColumnDescription[] _groupedColumns;
        private WebColumnDescription[] _ungroupedColumns;

        #endregion

        public override string Type { get { return "WebGroupingDoneEventArgsDetail"; } }
        #region Properties

        [ClientName("expressions")]
        public WebSortingExpressionDescription[] Expressions
        {
            get => _expressions;
            set
            {
                _expressions = value;
                MarkDirty("Expressions");
            }
        }

        [ClientName("groupedColumns")]
        public WebColumnDescription[] GroupedColumns
        {
            get => _groupedColumns;
            set
            {
                _groupedColumns = value;
                MarkDirty("GroupedColumns");
            }
        }

        [ClientName("ungroupedColumns")]
        public WebColumnDescription[] UngroupedColumns
        {
            get => _ungroupedColumns;
            set
            {
                _ungroupedColumns = value;
                MarkDirty("UngroupedColumns");
            }
        }
        #endregion
        
        #region Metadata

        
        
        


        [DontObfuscate]
        private static bool __marshalByValue = true;

        [DontObfuscate]
        private static string __marshalByValueAlias = "GroupingDoneEventArgsDetail";
        #endregion
    }

    public class WebGroupingDoneEventArgsDetailDescriptionMetadata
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
            // Only the element types of the properties are registered here, while the base type's
            // entries come from the FillMetadata call instead.
            WebSortingExpressionDescriptionMetadata.Register(context);
            WebColumnDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            // The base entries go in first so that the assignments below win for any key the base
            // also writes, because the dictionary indexer replaces existing values.
            WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:GroupingDoneEventArgsDetail";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Expressions"] = "Array:WebSortingExpressionDescription:SortingExpression";
            // Both column arrays use the same tag: WebColumnDescription elements with the client
            // type Column.
            metadata["GroupedColumns"] = "Array:WebColumnDescription:Column";
            metadata["UngroupedColumns"] = "Array:WebColumnDescription:Column";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupingDoneEventArgsDetail", () => new WebGroupingDoneEventArgsDetailDescription());
            context.Register("WebGroupingDoneEventArgsDetail", _metadata!);
        }

        #endregion
    }

}
