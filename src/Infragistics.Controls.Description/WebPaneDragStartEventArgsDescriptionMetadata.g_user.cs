/*
 * Builds one shared table of property type strings for the pane drag-start event arguments and
 * registers it, with a constructor for its description, under "WebPaneDragStartEventArgs".
 * Registration fills the table if needed and, when the context does not already hold it, marks it
 * seen and registers the dock manager pane metadata.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using Infragistics.Controls.Layouts;

namespace Infragistics.Controls.Description
{	/// <summary>
	/// PaneDragStartEventArgs 
	/// </summary>
	public partial class WebPaneDragStartEventArgsDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                // The table is static, so it is filled once and then reused by every context.
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }
            if (context.HasMetadata(_metadata))
            {
                return;
            }
            context.MarkSeen(_metadata);
            WebDockManagerPaneDescriptionMetadata.Register(context);
        }

		/// <summary>
		/// Fills the metadata.
		/// </summary>
		/// <param name="metadata">The metadata.</param>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{	metadata["__qualifiedNameTS"] = "String:PaneDragStartEventArgs";
 			metadata["SourcePane"] = "ExportedType:WebDockManagerPane";
			metadata["Panes"] = "Collection:WebContentPane:ContentPaneCollection:WebContentPane";
 		}
		/// <summary>
		/// Registers the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		public static void Register(TypeDescriptionContext context)
		{
			// This call must come first, because _metadata stays null until it runs.
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebPaneDragStartEventArgs", () => new WebPaneDragStartEventArgsDescription());
			context.Register("WebPaneDragStartEventArgs", _metadata);
        }
    }
}
