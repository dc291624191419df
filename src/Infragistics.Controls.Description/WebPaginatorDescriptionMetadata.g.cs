using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;

namespace Infragistics.Controls.Description
{	/// <summary>
	/// Paginator 
	/// </summary>
	public partial class WebPaginatorDescriptionMetadata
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
            WebOverlaySettingsDescriptionMetadata.Register(context);
            WebPaginatorResourceStringsDescriptionMetadata.Register(context);
            VoidEventArgsDescriptionMetadata.Register(context);
            WebPageCancellableEventArgsDescriptionMetadata.Register(context);
            WebPageEventArgsDescriptionMetadata.Register(context);
        }

		/// <summary>
		/// Fills the metadata.
		/// </summary>
		/// <param name="metadata">The metadata.</param>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{	WebDisplayDensityBaseElementDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:Paginator";
			metadata["__tagNameWC"] = "String:igc-paginator";
			metadata["__packageNameWC"] =  "String:grids";
			metadata["__manageCollectionInMarkup"] = "Boolean";
			metadata["__mustUseNGParentAnchor"] = "Boolean";
 			metadata["TotalPages"] = "Number:double";
			metadata["Page"] = "Number:double";
			metadata["PerPage"] = "Number:double";
			metadata["TotalRecords"] = "Number:double";
			metadata["SelectOptions"] = "Array:double";
			metadata["OverlaySettings"] = "ExportedType:WebOverlaySettings";
			metadata["ResourceStrings"] = "ExportedType:WebPaginatorResourceStrings";
			metadata["PerPageChangeRef"] = "EventRef::perPageChange:customEvent";
			metadata["PageChangeRef"] = "EventRef::pageChange:customEvent";
			metadata["PagingRef"] = "EventRef::paging:customEvent";
			metadata["PagingDoneRef"] = "EventRef::pagingDone:customEvent";
 
		}
		/// <summary>
		/// Registers the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebPaginator", () => new WebPaginatorDescription());
			context.Register("WebPaginator", _metadata);
        }
    }
	public class WebPaginatorDescriptionModule
	{
		public static void Register(TypeDescriptionContext context)
		{
			WebPaginatorDescriptionMetadata.Register(context);
        }
	}
}
