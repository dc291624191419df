/*
 * Describes a grouping expression as a sorting expression with no extra properties; only its Type
 * name, by-value alias and metadata differ from the base. The metadata dictionary starts with the
 * entries written by WebSortingExpressionDescriptionMetadata.FillMetadata. It then replaces the
 * qualified name, the package name and the plain-object flag.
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
    public class WebGroupingExpressionDescription : WebSortingExpressionDescription
    {
        /// <summary>
        /// Overriding Type lets an instance report WebGroupingExpression even when it is held as a
        /// WebSortingExpressionDescription.
        /// </summary>
        public override string Type { get { return "WebGroupingExpression"; } }
        #region Properties
        #endregion
        
        #region Metadata




        [DontObfuscate]
        private static bool __marshalByValue = true;

        [DontObfuscate]
        private static string __marshalByValueAlias = "GroupingExpression";
        #endregion
    }

    public class WebGroupingExpressionDescriptionMetadata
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
            // No dependent types follow MarkSeen: the inherited property tags arrive through
            // FillMetadata, and the sorting expression type itself is not registered from here.
            context.MarkSeen(_metadata);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            // Runs first so that the three assignments below replace any same-named keys the base
            // fill wrote.
            WebSortingExpressionDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:GroupingExpression";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupingExpression", () => new WebGroupingExpressionDescription());
            context.Register("WebGroupingExpression", _metadata!);
        }

        #endregion
    }

}
