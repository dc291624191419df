/*
 * Registers the split pane type with a context, using one static map built on the first call from
 * the dock manager pane map plus the split pane entries. When a context has not yet seen the map,
 * EnsureMetadata also registers the base pane type and the point type used by FloatingLocation.
 * Register then adds the factory and the map under WebSplitPane.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSplitPaneDescriptionMetadata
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
            // The base pane type of the Panes collection is registered here as well as the point
            // type, so registering this type on its own also describes its panes.
            WebDockManagerPaneDescriptionMetadata.Register(context);
            WebDockManagerPointDescriptionMetadata.Register(context);

        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// Base entries are filled first, so for any key that both methods write, the split
			// pane assignment below replaces the base value.
			WebDockManagerPaneDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:SplitPane";
			metadata["Id"] = "String";
			metadata["PaneType"] = "(wc:Type)ExportedType:string:DockManagerPaneType";
			metadata["PaneType@names"] = "SplitPane;ContentPane;TabGroupPane;DocumentHost";
			metadata["Orientation"] = "ExportedType:string:SplitPaneOrientation";
			metadata["Orientation@names"] = "Horizontal;Vertical";
			// Panes is described as a collection of the base pane type rather than an array,
			// unlike the Array entries used for sort expressions.
			metadata["Panes"] = "Collection:WebDockManagerPane:DockManagerPaneCollection:WebDockManagerPane";
			metadata["Size"] = "Number:double";
			metadata["FloatingLocation"] = "ExportedType:WebDockManagerPoint";
			metadata["FloatingWidth"] = "Number:double";
			metadata["FloatingHeight"] = "Number:double";
			metadata["FloatingResizable"] = "Boolean";
			metadata["AllowEmpty"] = "Boolean";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSplitPane", () => { return new WebSplitPaneDescription(); });
            context.Register("WebSplitPane", _metadata);
        }
    }
}
