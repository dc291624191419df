using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using Infragistics.Controls.Layouts;

namespace Infragistics.Controls.Description
{	/// <summary>
	/// PanePinnedEventArgs 
	/// </summary>
	public partial class WebPanePinnedEventArgsDescriptionMetadata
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
            WebContentPaneDescriptionMetadata.Register(context);
        }

		/// <summary>
		/// Fills the metadata.
		/// </summary>
		/// <param name="metadata">The metadata.</param>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{	metadata["__qualifiedNameTS"] = "String:PanePinnedEventArgs";
 			metadata["SourcePane"] = "ExportedType:WebContentPane";
			metadata["Panes"] = "Collection:WebContentPane:ContentPaneCollection:WebContentPane";
 			metadata["NewValue"] = "Boolean";
			metadata["Location"] = "ExportedType:string:PanePinnedEventArgsLocation";
			metadata["Location@names"] =  "Top;Bottom;Left;Right";
 		}
		/// <summary>
		/// Registers the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebPanePinnedEventArgs", () => new WebPanePinnedEventArgsDescription());
			context.Register("WebPanePinnedEventArgs", _metadata);
        }
    }
}
