/*
 * Registers the sort-expression event type, whose only data entry is the Detail array of sort
 * expressions. EnsureMetadata builds the static map on the first call. For each context that has
 * not yet seen the map, it also registers the sort expression type so the array's element type is
 * described too.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSortingExpressionEventArgsDescriptionMetadata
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

        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:SortingExpressionEventArgs";
			// Uses the same value string as the SortingExpressions entry on the sorting detail
			// type.
			metadata["Detail"] = "Array:WebSortingExpressionDescription:SortingExpression";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSortingExpressionEventArgs", () => { return new WebSortingExpressionEventArgsDescription(); });
            context.Register("WebSortingExpressionEventArgs", _metadata);
        }
    }
}
