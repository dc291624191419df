using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Description
{	/// <summary>
	/// PathSegment 
	/// </summary>
	public partial class WebPathSegmentDescriptionMetadata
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

		/// <summary>
		/// Fills the metadata.
		/// </summary>
		/// <param name="metadata">The metadata.</param>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{	metadata["__qualifiedNameTS"] = "String:PathSegment";
			metadata["__packageNameWC"] =  "String:grids";
 
			metadata["__isPlainObject"] = "Boolean";
			metadata["RowID"] = "Unknown";
			metadata["RowIslandKey"] = "String";
		}
		/// <summary>
		/// Registers the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebPathSegment", () => new WebPathSegmentDescription());
			context.Register("WebPathSegment", _metadata);
        }
    }
}
