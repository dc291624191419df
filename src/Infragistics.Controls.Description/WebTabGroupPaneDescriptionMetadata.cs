/*
 * Builds and registers the string metadata for the tab group pane description. One static
 * dictionary is filled on first use and then handed to every context that registers the type.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebTabGroupPaneDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        /// <summary>
        /// On a call where HasMetadata is false for the shared dictionary, the method marks the
        /// dictionary seen and registers the content pane metadata that the Panes collection refers
        /// to. Otherwise it stops after the check.
        /// </summary>
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
            WebContentPaneDescriptionMetadata.Register(context);
        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			// Base pane entries are written first, so any key set below, such as
			// __qualifiedNameTS, overwrites the inherited value.
			WebDockManagerPaneDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:TabGroupPane";
			metadata["Id"] = "String";
			metadata["PaneType"] = "(wc:Type)ExportedType:string:DockManagerPaneType";
			metadata["PaneType@names"] = "SplitPane;ContentPane;TabGroupPane;DocumentHost";
			metadata["Panes"] = "Collection:WebContentPane:ContentPaneCollection:WebContentPane";
			metadata["Size"] = "Number:double";
			metadata["SelectedIndex"] = "Number:double";
			metadata["AllowEmpty"] = "Boolean";
		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebTabGroupPane", () => { return new WebTabGroupPaneDescription(); });
            context.Register("WebTabGroupPane", _metadata);
        }
	}
}
