/*
 * Describes event arguments whose Detail is an array of grouping expressions. The metadata class
 * writes only a qualified name and Detail's array tag. It registers the grouping expression type
 * when the context does not yet report this dictionary, then registers this type under
 * WebGroupingExpressionEventArgs.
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
    public class WebGroupingExpressionEventArgsDescription : Description
    {
        #region fields

        /// <summary>
        /// The element type here is WebGroupingExpressionDescription, whereas the Expressions array
        /// of the grouping-done detail is typed to the sorting expression base.
        /// </summary>
        private WebGroupingExpressionDescription[] _detail;

        #endregion

        #region Type
        public virtual string Type { get { return "WebGroupingExpressionEventArgs"; } }
        #endregion
        #region Properties

        [ClientName("detail")]
        public WebGroupingExpressionDescription[] Detail
        {
            get => _detail;
            set
            {
                _detail = value;
                // Setting Detail to a new array, or to null, calls MarkDirty, but changing an
                // element in place does not.
                MarkDirty("Detail");
            }
        }
        #endregion
        
        #region Metadata

        
        


        [DontObfuscate]
        private static bool __marshalByValue = true;

        [DontObfuscate]
        private static string __marshalByValueAlias = "GroupingExpressionEventArgs";
        #endregion
    }

    public class WebGroupingExpressionEventArgsDescriptionMetadata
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
            // Registering the grouping expression type covers the array elements, and that type's
            // EnsureMetadata registers nothing further.
            WebGroupingExpressionDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupingExpressionEventArgs";
            // The tag names the C# element type and then the client type GroupingExpression, which
            // is the payload that type writes for __qualifiedNameTS.
            metadata["Detail"] = "Array:WebGroupingExpressionDescription:GroupingExpression";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupingExpressionEventArgs", () => new WebGroupingExpressionEventArgsDescription());
            context.Register("WebGroupingExpressionEventArgs", _metadata!);
        }

        #endregion
    }

}
