/*
 * Registers the sort expression type with a context, reusing one static map built on first use.
 * FillMetadata starts from the base event-args map. When a context first sees this map,
 * EnsureMetadata registers the strategy type that the Strategy entry points to.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSortingExpressionDescriptionMetadata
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
            // Runs only when HasMetadata returned false for this context.
            WebSortingStrategyDescriptionMetadata.Register(context);

        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			WebBaseEventArgsDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:SortingExpression";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["FieldName"] = "String";
			metadata["Dir"] = "ExportedType:string:SortingDirection";
			// The @names key sits beside Dir and lists its permitted names separated by
			// semicolons: None, Asc and Desc.
			metadata["Dir@names"] = "None;Asc;Desc";
			metadata["IgnoreCase"] = "Boolean";
			metadata["Strategy"] = "ExportedType:WebSortingStrategy";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSortingExpression", () => { return new WebSortingExpressionDescription(); });
            context.Register("WebSortingExpression", _metadata);
        }
    }
}
