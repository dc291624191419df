/*
 * Describes the arguments of a column-moving-end event. Its single property, Detail, holds the
 * detail description, and setting it records a change by name. The metadata class fills one static
 * map per process. For a context not yet marked, it registers the end-detail type first. On every
 * Register call it then adds a factory and the map under "WebColumnMovingEndEventArgs".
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
/// Info about ColumnMovingEnd event.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnMovingEndEventArgsDescription : Description
{	
	private WebColumnMovingEndEventArgsDetailDescription _detail;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnMovingEndEventArgs";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public virtual string Type
	{
		get
		{
			// Equal to the registration key in Register, which lets the factory and the map be
			// found by this name.
			return "WebColumnMovingEndEventArgs";
		}
	}
	#endregion




	public WebColumnMovingEndEventArgsDescription()
	{
	}

	/// <summary>
	/// Gets/sets the detail object
	/// </summary>
	[ClientName("detail")]
	public WebColumnMovingEndEventArgsDetailDescription Detail
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			// Marks only Detail dirty; changes made inside the detail object are tracked by that
			// object's own setters.
			this.MarkDirty("Detail");
		}
	}
} 

public class WebColumnMovingEndEventArgsDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnMovingEndEventArgsDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		// The detail type is registered only on a pass that got past the check above, after the
		// map has been marked.
		WebColumnMovingEndEventArgsDetailDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ColumnMovingEndEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		// The value names the detail type by its registration key,
		// "WebColumnMovingEndEventArgsDetail".
		metadata["Detail"] = "ExportedType:WebColumnMovingEndEventArgsDetail";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnMovingEndEventArgs", () =>
		{
			return new WebColumnMovingEndEventArgsDescription();
		});
		// Runs on every call, so repeated Register calls for a context register the factory and
		// the map again.
		context.Register("WebColumnMovingEndEventArgs", _metadata);
	}
} 
} 
