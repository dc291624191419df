/*
 * Registers the summary template context type, whose map records Implicit as an array of summary
 * results. When a context first sees the map, EnsureMetadata registers
 * WebSummaryResultDescriptionMetadata so the array's element type is described too. Register then
 * adds the factory and the map.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSummaryTemplateContextDescriptionMetadata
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
            // Marking happens before the nested result registration, so the context already holds
            // this map when that call checks its own map.
            context.MarkSeen(_metadata);
            WebSummaryResultDescriptionMetadata.Register(context);

        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:SummaryTemplateContext";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Implicit"] = "Array:WebSummaryResultDescription:SummaryResult";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSummaryTemplateContext", () => { return new WebSummaryTemplateContextDescription(); });
            context.Register("WebSummaryTemplateContext", _metadata);
        }
    }
}
