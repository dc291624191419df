/*
 * Registers the summary result type with a context, building the static map on the first call and
 * sharing it with every later context. The map lists four properties with their value kinds, and
 * none names another exported type, so EnsureMetadata registers nothing else.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSummaryResultDescriptionMetadata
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
        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:SummaryResult";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Key"] = "String";
			metadata["Label"] = "String";
			// The parenthesised prefix is kept as part of the value string; after it, Result is
			// typed Unknown like the other object-valued properties.
			metadata["Result"] = "(wc:SummaryResult)Unknown";
			metadata["DefaultFormatting"] = "Boolean";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSummaryResult", () => { return new WebSummaryResultDescription(); });
            context.Register("WebSummaryResult", _metadata);
        }
    }
}
