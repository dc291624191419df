/*
 * Describes the arguments of a column-resize event. Its single property, Detail, holds the
 * resize-detail description, and setting it records a change by name. The metadata class fills one
 * static map per process. For a context that has not marked it, it registers the resize-detail
 * type. Every Register call then adds a factory and the map under "WebColumnResizeEventArgs".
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
/// Info about a ColumnResize event.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnResizeEventArgsDescription : Description
{	
	private WebColumnResizeEventArgsDetailDescription _detail;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnResizeEventArgs";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public virtual string Type
	{
		get
		{
			// Equal to the registration key in Register; a change here needs the same change
			// there.
			return "WebColumnResizeEventArgs";
		}
	}
	#endregion




	public WebColumnResizeEventArgsDescription()
	{
	}

	/// <summary>
	/// Gets/sets the detail object
	/// </summary>
	[ClientName("detail")]
	public WebColumnResizeEventArgsDetailDescription Detail
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			// Only the reference change is marked; edits inside the detail are tracked by the
			// detail's own setters.
			this.MarkDirty("Detail");
		}
	}
} 

public class WebColumnResizeEventArgsDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnResizeEventArgsDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		// The resize-detail type is registered after this map is marked, on passes that got past
		// the check above.
		WebColumnResizeEventArgsDetailDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ColumnResizeEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		// Names the detail type by the key that its metadata class registers under.
		metadata["Detail"] = "ExportedType:WebColumnResizeEventArgsDetail";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnResizeEventArgs", () =>
		{
			return new WebColumnResizeEventArgsDescription();
		});
		// Runs on every call, so the factory and the map are registered again on repeated calls
		// for a context.
		context.Register("WebColumnResizeEventArgs", _metadata);
	}
} 
} 
