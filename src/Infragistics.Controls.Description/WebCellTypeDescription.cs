/*
 * Describes the cell-type object to a TypeDescriptionContext. A lazily built static dictionary
 * maps each property name to a type tag, and Register hands that dictionary and a factory for
 * WebCellTypeDescription to the context under "WebCellType". EnsureMetadata runs first so that the
 * column, grid, cell-identifier and validation-state types this one refers to are registered as
 * well. The description class holds only Width and VisibleColumnIndex and reports each change
 * through MarkDirty.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	public class WebCellTypeDescriptionMetadata
	{
		static Dictionary<string, string> _metadata;
		/// <summary>
		/// The dictionary is built on the first call and then shared by every context. The context
		/// is marked before the four dependent registrations, so if one of them registers
		/// WebCellType again, HasMetadata should already report it and the call returns here
		/// instead of recursing.
		/// </summary>
		static void EnsureMetadata (TypeDescriptionContext context)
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
			WebColumnDescriptionMetadata.Register(context);
			WebGridDescriptionMetadata.Register(context);
			WebGridCellIdentifierDescriptionMetadata.Register(context);
			WebGridValidationStateDescriptionMetadata.Register(context);
		}
		/// <summary>
		/// Each value puts a kind before the colon; for example "ExportedType:WebColumn" points
		/// Column at a type that EnsureMetadata also registers. The "__" keys have no matching
		/// property on the description class.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:CellType";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["__manageCollectionInMarkup"] = "Boolean";
				metadata["Value"] = "Unknown";
				metadata["EditValue"] = "Unknown";
				metadata["Selected"] = "Boolean";
				metadata["Active"] = "Boolean";
				metadata["Editable"] = "Boolean";
				metadata["EditMode"] = "Boolean";
				metadata["Column"] = "ExportedType:WebColumn";
				metadata["Grid"] = "ExportedType:WebGrid";
				metadata["Id"] = "ExportedType:WebGridCellIdentifier";
				metadata["CellID"] = "Unknown";
				metadata["Validation"] = "ExportedType:WebGridValidationState";
				metadata["Readonly"] = "Boolean";
				metadata["Title"] = "Unknown";
				metadata["Width"] = "String";
				metadata["VisibleColumnIndex"] = "Number:double";
		}
		/// <summary>
		/// The constructor and metadata are registered on every call, even when EnsureMetadata
		/// returned early for a context that had already seen this dictionary.
		/// </summary>
		public static void Register (TypeDescriptionContext context)
		{
			WebCellTypeDescriptionMetadata.EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebCellType", () => new WebCellTypeDescription());
			context.Register("WebCellType", _metadata);
		}
	}
}

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	[DontHideAttribute]
	[DontObfuscateAttribute]
	public
	
	class WebCellTypeDescription : Description {
		#region Private Members
			private string _width;
			private double _visibleColumnIndex;
		#endregion

		#region Public Properties
		[ClientNameAttribute("width")]
				public string Width
				{
				    get
				    {
				        return _width;
				    }
				    // MarkDirty receives the C# property name "Width", not the client name
				    // "width".
				    set
				    {
				        _width = value;
				        MarkDirty("Width");
				    }
				}
			[ClientNameAttribute("visibleColumnIndex")]
				public double VisibleColumnIndex
				{
				    get
				    {
				        return _visibleColumnIndex;
				    }
				    set
				    {
				        _visibleColumnIndex = value;
				        MarkDirty("VisibleColumnIndex");
				    }
				}
		#endregion
	}
}
