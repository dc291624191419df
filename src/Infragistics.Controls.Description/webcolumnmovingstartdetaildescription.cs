/*
 * Describes the detail of a column-moving-start event: the column being dragged (Source), on top
 * of the base event detail. Unlike the moving and moving-end details, it has no Cancel property.
 * The metadata class copies the base detail map and then adds its own keys. For a context not yet
 * marked, it registers the column type. Every Register call adds a factory and the map under
 * "WebColumnMovingStartEventArgsDetail".
 */
using Infragistics.Controls.Charts;
#region Used namespaces

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Windows.Xps.Packaging; using System.Windows.Xps;
namespace Infragistics.Controls.Description 
{
	using Infragistics.Controls.Grids;
	using Infragistics.Controls.Grids.Primitives;
	using System.Windows;

#endregion
 
/// <summary>
/// Detail info about a ColumnMovingStart event (fired when the user attempts to move an Column
/// by
/// dragging an
/// icon).
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnMovingStartEventArgsDetailDescription : WebBaseEventArgsDetailDescription
{	
	private WebColumnTypeDescription _source;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnMovingStartEventArgsDetail";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public override string Type
	{
		get
		{
			// Overrides the base name. It must match the key used in Register below.
			return "WebColumnMovingStartEventArgsDetail";
		}
	}
	#endregion




	public WebColumnMovingStartEventArgsDetailDescription()
	{
	}

	[ClientName("source")]
	public WebColumnTypeDescription Source
	{
		get
		{
			return this._source;
		}
		set
		{
			this._source = value;
			// Records the change under "Source", which is also the key of this property's metadata
			// entry.
			this.MarkDirty("Source");
		}
	}
} 

public class WebColumnMovingStartEventArgsDetailDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnMovingStartEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		// Needed because the Source entry names WebColumnType, which must exist in the same
		// context.
		WebColumnTypeDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		// Base entries first; the keys written below replace any the base also set.
		WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:ColumnMovingStartEventArgsDetail";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Source"] = "ExportedType:WebColumnType";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnMovingStartEventArgsDetail", () =>
		{
			return new WebColumnMovingStartEventArgsDetailDescription();
		});
		// Reached on every call, even when the dependency step was skipped, so repeated calls
		// register the factory and the map again.
		context.Register("WebColumnMovingStartEventArgsDetail", _metadata);
	}
} 
} 
