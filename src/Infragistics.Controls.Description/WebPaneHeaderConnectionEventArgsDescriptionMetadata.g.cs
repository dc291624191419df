using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using Infragistics.Controls.Layouts;

namespace Infragistics.Controls.Description
{	/// <summary>
	/// PaneHeaderConnectionEventArgs 
	/// </summary>
	public partial class WebPaneHeaderConnectionEventArgsDescriptionMetadata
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
            WebPaneHeaderElementDescriptionMetadata.Register(context);
        }

		/// <summary>
		/// Fills the metadata.
		/// </summary>
		/// <param name="metadata">The metadata.</param>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{	metadata["__qualifiedNameTS"] = "String:PaneHeaderConnectionEventArgs";
 			metadata["Pane"] = "ExportedType:WebContentPane";
			metadata["Element"] = "ExportedType:WebPaneHeaderElement";
 		}
		/// <summary>
		/// Registers the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebPaneHeaderConnectionEventArgs", () => new WebPaneHeaderConnectionEventArgsDescription());
			context.Register("WebPaneHeaderConnectionEventArgs", _metadata);
        }
    }
}
