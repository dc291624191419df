using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;

namespace Infragistics.Controls.Description
{	/// <summary>
	/// PaginatorResourceStrings 
	/// </summary>
	public partial class WebPaginatorResourceStringsDescriptionMetadata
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
		{	metadata["__qualifiedNameTS"] = "String:PaginatorResourceStrings";
			metadata["__packageNameWC"] =  "String:grids";
 
			metadata["__isPlainObject"] = "Boolean";
			metadata["Igx_paginator_label"] = "String";
			metadata["Igx_paginator_pager_text"] = "String";
			metadata["Igx_paginator_first_page_button_text"] = "String";
			metadata["Igx_paginator_previous_page_button_text"] = "String";
			metadata["Igx_paginator_last_page_button_text"] = "String";
			metadata["Igx_paginator_next_page_button_text"] = "String";
		}
		/// <summary>
		/// Registers the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebPaginatorResourceStrings", () => new WebPaginatorResourceStringsDescription());
			context.Register("WebPaginatorResourceStrings", _metadata);
        }
    }
}
