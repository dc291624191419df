/*
 * Builds the tabs metadata once into a static dictionary and registers it with a description
 * factory. On a call where HasMetadata is false, it also registers the tab component event
 * arguments metadata.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebTabsDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // A context that already reports this dictionary gets no repeated dependency
            // registration.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
			WebTabComponentEventArgsDescriptionMetadata.Register(context);

        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:Tabs";
			metadata["__tagNameWC"] = "String:igc-tabs";
			// Each enum-like property gets a type entry plus an @names entry of
			// semicolon-separated names; for example, Activation lists Manual and Auto.
			metadata["Alignment"] = "ExportedType:string:TabsAlignment";
			metadata["Alignment@names"] = "Start;End;Center;Justify";
			metadata["Activation"] = "ExportedType:string:TabsActivation";
			metadata["Activation@names"] = "Manual;Auto";
			metadata["ChangeRef"] = "EventRef::change";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebTabs", () => { return new WebTabsDescription(); });
            context.Register("WebTabs", _metadata);
        }
	}
}
