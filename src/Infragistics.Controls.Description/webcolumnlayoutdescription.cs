/*
 * Registers metadata for a column layout type that builds on the column group type. The map is the
 * column group map with layout-specific keys written over it. The module class is the entry point:
 * it registers the whole column group module, then the layout metadata. Each layout Register call
 * adds a factory that creates WebColumnLayoutDescription, together with the shared map, under
 * "WebColumnLayout".
 */
using Infragistics.Controls.Charts;
#region Used namespaces

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Xml.Schema;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
namespace Infragistics.Controls.Description 
{
	using Infragistics.Controls.Grids;
	using Infragistics.Controls.Grids.Primitives;
	using System.Windows;

#endregion
 

public class WebColumnLayoutDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnLayoutDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		// The group metadata is registered here as a dependency, even though the module registers
		// it beforehand. The check above limits this to a context where the map is not yet marked.
		WebColumnGroupDescriptionMetadata.Register(context);
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{	
		// Layout keys written after this call, such as the qualified name and the package, win
		// over the same keys copied from the group map.
		WebColumnGroupDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:ColumnLayout";
		metadata["__tagNameWC"] = "String:igc-column-layout";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__manageCollectionInMarkup"] = "Boolean";
		metadata["ChildrenVisibleIndexesRef"] = "(w:ChildrenVisibleIndexes,wf:ChildrenVisibleIndexes)DataRef:object";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnLayout", () =>
		{
			return new WebColumnLayoutDescription();
		});
		context.Register("WebColumnLayout", _metadata);
	}
} 

/// <summary>
/// A special type to export from Infragistics.Controls.Description.Module
/// </summary>
[DontObfuscate()]
public class WebColumnLayoutDescriptionModule
{	
	public static void Register(TypeDescriptionContext context)
	{
		// Order matters: the group module registers before the layout metadata, so the group types
		// are already in the context when the layout registers.
		WebColumnGroupDescriptionModule.Register(context);
		WebColumnLayoutDescriptionMetadata.Register(context);
	}
} 
} 
