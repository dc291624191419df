/*
 * Describes the detail of a column-moving event: the column being moved (Source) and a Cancel
 * flag, on top of the base event detail. Each setter records the change by property name. The
 * metadata class copies the base detail map and then writes its own keys. On the first Register
 * call for a context, it registers the column type's metadata before the factory and the map are
 * added under "WebColumnMovingEventArgsDetail".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.IO;using System.Windows.Documents;
namespace Infragistics.Controls.Description 
{
	using Infragistics.Controls.Grids;
	using Infragistics.Controls.Grids.Primitives;
	using System.Windows;

 
/// <summary>
/// Detail info about a ColumnMoving event (fired while the user is moving the Column around to change
/// it's
/// position in the grid).
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnMovingEventArgsDetailDescription : WebBaseEventArgsDetailDescription
{	
	private WebColumnTypeDescription _source;
	/// <summary>
	/// Stays false until the setter assigns it.
	/// </summary>
	private bool _cancel;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnMovingEventArgsDetail";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public override string Type
	{
		get
		{
			return "WebColumnMovingEventArgsDetail";
		}
	}
	#endregion




	public WebColumnMovingEventArgsDetailDescription()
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
			// Assigning null is stored and marked dirty the same as any other value.
			this.MarkDirty("Source");
		}
	}

	[ClientName("cancel")]
	public bool Cancel
	{
		get
		{
			return this._cancel;
		}
		set
		{
			this._cancel = value;
			this.MarkDirty("Cancel");
		}
	}
} 

public class WebColumnMovingEventArgsDetailDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnMovingEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		// Source is typed as WebColumnType in the map, so that type's metadata is put into the
		// same context first.
		WebColumnTypeDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		// The base entries are copied first. The assignments below then overwrite any key that the
		// base also wrote.
		WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:ColumnMovingEventArgsDetail";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Source"] = "ExportedType:WebColumnType";
		metadata["Cancel"] = "Boolean";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnMovingEventArgsDetail", () =>
		{
			return new WebColumnMovingEventArgsDetailDescription();
		});
		// This runs on every Register call, even when the dependency step above was skipped, so
		// the factory and the map are registered again each time.
		context.Register("WebColumnMovingEventArgsDetail", _metadata);
	}
} 
} 
