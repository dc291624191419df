using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDataCloneStrategyDescriptionMetadata</name>
#endregion
public class WebDataCloneStrategyDescriptionMetadata
{
	/// <summary>
	/// Built on first use and shared by every context. The same instance is checked, marked and
	/// registered.
	/// </summary>
	private static Dictionary<string, string> _metadata;
	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if ( _metadata == null )
		{
			_metadata = new Dictionary<string, string>();
			FillMetadata(_metadata);
		}

		if (  context.HasMetadata( _metadata ) )
		{
			return;
		}
		context.MarkSeen( _metadata );

	}
	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		// Holds only the name, package and plain-object keys. There are no property entries
		// because the description declares none.
		metadata["__qualifiedNameTS"] = "String:DataCloneStrategy";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebDataCloneStrategy'  and adds metadata about types of  properties  contained in the instance 
	/// of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// Must run first so _metadata is not null when it reaches context.Register.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebDataCloneStrategy", () =>
		{
			return new WebDataCloneStrategyDescription();
		});
		context.Register("WebDataCloneStrategy", _metadata);
	}
}
