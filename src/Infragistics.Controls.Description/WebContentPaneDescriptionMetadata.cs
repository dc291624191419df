/*
 * Builds and registers the property-type table for the content pane description. FillMetadata
 * first copies the base pane entries, then adds one type string per property. EnsureMetadata
 * builds the table once per process and marks it seen in each context. Register then maps
 * "WebContentPane" both to a WebContentPaneDescription factory and to the table.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebContentPaneDescriptionMetadata</name>
#endregion
public class WebContentPaneDescriptionMetadata
{
	private static Dictionary<string, string> _metadata;
	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if ( _metadata == null )
		{
			_metadata = new Dictionary<string, string>();
			FillMetadata(_metadata);
		}

		// A context that already holds this table skips MarkSeen. Register still registers the
		// factory and the table again after this returns.
		if (  context.HasMetadata( _metadata ) )
		{
			return;
		}
		context.MarkSeen( _metadata );

	}
	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		// Base entries go in first, so keys set below, such as __qualifiedNameTS, overwrite any
		// base value under the same key.
		WebDockManagerPaneDescriptionMetadata.FillMetadata(metadata);

		metadata["__qualifiedNameTS"] = "String:ContentPane";

		metadata["Id"] = "String";

		metadata["PaneType"] = "(wc:Type)ExportedType:string:DockManagerPaneType";
		// The @names key holds the allowed names as one semicolon-separated string, here four of
		// them.
		metadata["PaneType@names"] = "SplitPane;ContentPane;TabGroupPane;DocumentHost";

		metadata["ContentId"] = "String";

		metadata["Header"] = "String";

		metadata["HeaderId"] = "String";

		metadata["TabHeaderId"] = "String";

		metadata["UnpinnedHeaderId"] = "String";

		metadata["FloatingHeaderId"] = "String";

		metadata["Size"] = "Number:double";

		metadata["AllowClose"] = "Boolean";

		metadata["AllowMaximize"] = "Boolean";

		metadata["AllowPinning"] = "Boolean";

		metadata["AllowDocking"] = "Boolean";

		metadata["AllowFloating"] = "Boolean";

		metadata["UnpinnedSize"] = "Number:double";

		metadata["IsPinned"] = "Boolean";

		metadata["UnpinnedLocation"] = "ExportedType:string:ContentPaneUnpinnedLocation";
		metadata["UnpinnedLocation@names"] = "Top;Bottom;Left;Right";

		metadata["Hidden"] = "Boolean";

		metadata["Disabled"] = "Boolean";

		metadata["DocumentOnly"] = "Boolean";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebContentPane'  and adds metadata about types of  properties  contained in the instance 
	/// of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebContentPane", () =>
		{
			return new WebContentPaneDescription();
		});
		context.Register("WebContentPane", _metadata);
	}
}
