/*
 * Describes the detail of a column-resize event: the resized column and its previous and new
 * widths, on top of the base event detail. Each setter stores its value as given and marks that
 * property dirty by its C# name. The metadata class copies the base detail map and adds its own
 * keys. The first Register call for a context registers the column type. Every call then adds a
 * factory and the map under "WebColumnResizeEventArgsDetail".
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
/// Detail info about a ColumnResize event.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnResizeEventArgsDetailDescription : WebBaseEventArgsDetailDescription
{	
	private WebColumnTypeDescription _column;
	/// <summary>
	/// Widths are held as strings; no setter parses or checks them, so any text, including null, is
	/// stored.
	/// </summary>
	private string _prevWidth;
	private string _newWidth;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnResizeEventArgsDetail";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public override string Type
	{
		get
		{
			return "WebColumnResizeEventArgsDetail";
		}
	}
	#endregion




	public WebColumnResizeEventArgsDetailDescription()
	{
	}

	[ClientName("column")]
	public WebColumnTypeDescription Column
	{
		get
		{
			return this._column;
		}
		set
		{
			this._column = value;
			// The dirty key "Column" matches this property's metadata entry.
			this.MarkDirty("Column");
		}
	}

	[ClientName("prevWidth")]
	public string PrevWidth
	{
		get
		{
			return this._prevWidth;
		}
		set
		{
			this._prevWidth = value;
			// Records the change under "PrevWidth"; the map gives this property the plain "String"
			// type.
			this.MarkDirty("PrevWidth");
		}
	}

	[ClientName("newWidth")]
	public string NewWidth
	{
		get
		{
			return this._newWidth;
		}
		set
		{
			this._newWidth = value;
			this.MarkDirty("NewWidth");
		}
	}
} 

public class WebColumnResizeEventArgsDetailDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnResizeEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		// Required because the Column entry is typed as WebColumnType.
		WebColumnTypeDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		// Base entries are copied first, so the keys below override any duplicates from the base.
		WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:ColumnResizeEventArgsDetail";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Column"] = "ExportedType:WebColumnType";
		metadata["PrevWidth"] = "String";
		// Both width entries use the "String" type, matching the string-typed properties.
		metadata["NewWidth"] = "String";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnResizeEventArgsDetail", () =>
		{
			return new WebColumnResizeEventArgsDetailDescription();
		});
		context.Register("WebColumnResizeEventArgsDetail", _metadata);
	}
} 
} 
