/*
 * Describes the detail of a column-moving-end event: the moved column (Source), the column it
 * lands against (Target) and a Cancel flag, on top of the base event detail. Each setter stores
 * its value and marks that property dirty by its C# name. The metadata class copies the base
 * detail map and then adds its own keys. Register ensures the map, registers the column type once
 * per marked context, and adds a factory and the map under "WebColumnMovingEndEventArgsDetail".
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
/// Detail info about ColumnMovingEnd event.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnMovingEndEventArgsDetailDescription : WebBaseEventArgsDetailDescription
{	
	private WebColumnTypeDescription _source;
	private WebColumnTypeDescription _target;
	/// <summary>
	/// Defaults to false until it is set.
	/// </summary>
	private bool _cancel;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnMovingEndEventArgsDetail";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public override string Type
	{
		get
		{
			return "WebColumnMovingEndEventArgsDetail";
		}
	}
	#endregion




	public WebColumnMovingEndEventArgsDetailDescription()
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
			this.MarkDirty("Source");
		}
	}

	[ClientName("target")]
	public WebColumnTypeDescription Target
	{
		get
		{
			return this._target;
		}
		set
		{
			this._target = value;
			// The dirty key "Target" matches the metadata entry for this property.
			this.MarkDirty("Target");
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

public class WebColumnMovingEndEventArgsDetailDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnMovingEndEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		// One registration of the column type covers both Source and Target, since both map to
		// WebColumnType.
		WebColumnTypeDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		// Copies the base entries first, so the keys below override any the base also defines.
		WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:ColumnMovingEndEventArgsDetail";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Source"] = "ExportedType:WebColumnType";
		// Same exported type as Source; no additional dependency is needed for this entry.
		metadata["Target"] = "ExportedType:WebColumnType";
		metadata["Cancel"] = "Boolean";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnMovingEndEventArgsDetail", () =>
		{
			return new WebColumnMovingEndEventArgsDetailDescription();
		});
		context.Register("WebColumnMovingEndEventArgsDetail", _metadata);
	}
} 
} 
