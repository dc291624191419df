/*
 * Describes the arguments of a column-moving event as a change-tracked object whose single
 * property, Detail, holds a separate detail description. The metadata class fills one static
 * property map per process and shares it across contexts. Register first ensures the map and its
 * dependencies. It then adds a factory and the map under "WebColumnMovingEventArgs".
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
/// Info about a ColumnMoving event.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnMovingEventArgsDescription : Description
{	
	private WebColumnMovingEventArgsDetailDescription _detail;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnMovingEventArgs";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public virtual string Type
	{
		get
		{
			// Must match the key Register uses for the factory and the map. Changing one without
			// the others separates the type name from its registrations.
			return "WebColumnMovingEventArgs";
		}
	}
	#endregion




	public WebColumnMovingEventArgsDescription()
	{
	}

	/// <summary>
	/// Gets/sets the detail object
	/// </summary>
	[ClientName("detail")]
	public WebColumnMovingEventArgsDetailDescription Detail
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			// The change is recorded under the C# property name, which is also this property's key
			// in the metadata map.
			this.MarkDirty("Detail");
		}
	}
} 

public class WebColumnMovingEventArgsDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnMovingEventArgsDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		// Marking comes before the detail type is registered. The check above relies on this mark
		// to skip the dependency work on later Register calls for the same context.
		context.MarkSeen(_metadata);
		WebColumnMovingEventArgsDetailDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ColumnMovingEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		// The value names the detail type by the exact string that its metadata class registers
		// under.
		metadata["Detail"] = "ExportedType:WebColumnMovingEventArgsDetail";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnMovingEventArgs", () =>
		{
			return new WebColumnMovingEventArgsDescription();
		});
		context.Register("WebColumnMovingEventArgs", _metadata);
	}
} 
} 
