/*
 * Registers the summary operand type with a context from a static map built on the first call,
 * holding only the qualified name and package entries. EnsureMetadata registers no other type, and
 * Register passes a factory plus the shared map.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSummaryOperandDescriptionMetadata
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
			metadata["__qualifiedNameTS"] = "String:SummaryOperand";
			// Unlike the summary result map, no __isPlainObject entry is written for this type.
			metadata["__packageNameWC"] = "String:grids";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSummaryOperand", () => { return new WebSummaryOperandDescription(); });
            context.Register("WebSummaryOperand", _metadata);
        }
    }
}
