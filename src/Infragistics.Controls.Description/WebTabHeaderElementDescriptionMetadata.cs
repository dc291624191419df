/*
 * Fills a static dictionary with the tab header element entries on first use. It then registers
 * that dictionary, plus a constructor, with each context that asks.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebTabHeaderElementDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // The dictionary is marked seen before the drag service metadata, which the
            // DragService entry refers to, is registered. A later call where HasMetadata is true
            // skips both steps.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
			WebDragServiceDescriptionMetadata.Register(context);

        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:TabHeaderElement";
			metadata["DragService"] = "ExportedType:WebDragService";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebTabHeaderElement", () => { return new WebTabHeaderElementDescription(); });
            context.Register("WebTabHeaderElement", _metadata);
        }
	}
}
