/*
 * Describes the arguments of a column-moving-start event. Its single property, Detail, holds the
 * start-detail description, and setting it records a change by name. The metadata class fills one
 * static map per process. The first time a context sees the map, it registers the start-detail
 * type. Every Register call then adds a factory and the map under "WebColumnMovingStartEventArgs".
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
/// Info about a ColumnMovingStart event.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnMovingStartEventArgsDescription : Description
{	
	private WebColumnMovingStartEventArgsDetailDescription _detail;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnMovingStartEventArgs";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public virtual string Type
	{
		get
		{
			// This name is the key under which Register files the factory and the map; keep the
			// two equal.
			return "WebColumnMovingStartEventArgs";
		}
	}
	#endregion




	public WebColumnMovingStartEventArgsDescription()
	{
	}

	/// <summary>
	/// Gets/sets the detail object
	/// </summary>
	[ClientName("detail")]
	public WebColumnMovingStartEventArgsDetailDescription Detail
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			// Records the change under "Detail", which is the same key used in the metadata map.
			this.MarkDirty("Detail");
		}
	}
} 

public class WebColumnMovingStartEventArgsDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnMovingStartEventArgsDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		// Registered after marking, and only on a pass that was not stopped by the check above.
		WebColumnMovingStartEventArgsDetailDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ColumnMovingStartEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		// Points at the start-detail type by its registration key.
		metadata["Detail"] = "ExportedType:WebColumnMovingStartEventArgsDetail";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		// The factory returns a fresh, empty instance; Detail stays null until it is set.
		context.RegisterDescriptionConstructor("WebColumnMovingStartEventArgs", () =>
		{
			return new WebColumnMovingStartEventArgsDescription();
		});
		context.Register("WebColumnMovingStartEventArgs", _metadata);
	}
} 
} 
