/*
 * Describes pipe arguments for a column. It adds no properties of its own to the field pipe
 * arguments it extends. Its metadata map is a copy of the field pipe args map with its own name,
 * package and plain-object keys written over it. Register builds the map once per process and adds
 * a factory and the map under "WebColumnPipeArgs".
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
/// Description for pipe args for Column
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnPipeArgsDescription : WebFieldPipeArgsDescription
{	

	#region Type Information

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public override string Type
	{
		get
		{
			// Overrides the base name. It must stay equal to the key used in Register.
			return "WebColumnPipeArgs";
		}
	}
	#endregion




	public WebColumnPipeArgsDescription()
	{
	}
} 

public class WebColumnPipeArgsDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnPipeArgsDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		// No other type's metadata is registered after marking, unlike the event-args metadata
		// classes in this set.
		context.MarkSeen(_metadata);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		// Base entries go in first, so the three keys below replace any the base already set.
		WebFieldPipeArgsDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:ColumnPipeArgs";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnPipeArgs", () =>
		{
			return new WebColumnPipeArgsDescription();
		});
		context.Register("WebColumnPipeArgs", _metadata);
	}
} 
} 
