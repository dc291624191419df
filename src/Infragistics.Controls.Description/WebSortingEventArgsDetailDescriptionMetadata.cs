/*
 * Registers the sorting event detail type, whose map is built from the cancelable detail map plus
 * its own entries. The first time a context sees the map, EnsureMetadata registers the sorting and
 * grouping expression types named by the two Array entries.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSortingEventArgsDetailDescriptionMetadata
    {
		private static Dictionary<string, string> _metadata;
		
		private static void EnsureMetadata(TypeDescriptionContext context)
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
            WebSortingExpressionDescriptionMetadata.Register(context);
            WebGroupingExpressionDescriptionMetadata.Register(context);

        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// Base entries are written first, so any key this method also writes ends with this
			// type's value. An example is __qualifiedNameTS, if the base sets it, because the
			// indexer overwrites an existing key rather than throwing.
			WebCancelableEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:SortingEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["SortingExpressions"] = "Array:WebSortingExpressionDescription:SortingExpression";
			metadata["GroupingExpressions"] = "Array:WebGroupingExpressionDescription:GroupingExpression";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSortingEventArgsDetail", () => { return new WebSortingEventArgsDetailDescription(); });
            context.Register("WebSortingEventArgsDetail", _metadata);
        }
    }
}
