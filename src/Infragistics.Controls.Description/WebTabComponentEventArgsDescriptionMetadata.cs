/*
 * Registers the tab event type with a context from a static map built on the first call. Because
 * Detail is typed as WebTab, EnsureMetadata registers the tab metadata the first time a context
 * sees this map. Register then adds the factory and the map itself.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebTabComponentEventArgsDescriptionMetadata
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
            // This is recorded before the nested tab registration runs.
            context.MarkSeen(_metadata);
            WebTabDescriptionMetadata.Register(context);

        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:TabComponentEventArgs";
			metadata["Detail"] = "ExportedType:WebTab";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebTabComponentEventArgs", () => { return new WebTabComponentEventArgsDescription(); });
            context.Register("WebTabComponentEventArgs", _metadata);
        }
    }
}
