/*
 * Builds and registers the property-type table for the density change detail description.
 * FillMetadata starts from the base event-args detail entries, then adds the type name, the
 * package and the two density properties. EnsureMetadata fills the static table once, and Register
 * adds the factory and the table under "WebDensityChangedEventArgsDetail".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDensityChangedEventArgsDetailDescriptionMetadata</name>
#endregion
public class WebDensityChangedEventArgsDetailDescriptionMetadata
{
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
		// Called first so that the __qualifiedNameTS set below replaces any base value under that
		// key.
		WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);

		metadata["__qualifiedNameTS"] = "String:DensityChangedEventArgsDetail";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
		metadata["OldDensity"] = "ExportedType:string:DisplayDensity";
		// Both density properties share the DisplayDensity type and the same three
		// semicolon-separated names, so any change to that list must be made in both places.
		metadata["OldDensity@names"] = "Comfortable;Cosy;Compact";
		metadata["NewDensity"] = "ExportedType:string:DisplayDensity";
		metadata["NewDensity@names"] = "Comfortable;Cosy;Compact";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebDensityChangedEventArgsDetail'  and adds metadata about types of  properties  contained 
	/// in the instance of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebDensityChangedEventArgsDetail", () =>
		{
			return new WebDensityChangedEventArgsDetailDescription();
		});
		context.Register("WebDensityChangedEventArgsDetail", _metadata);
	}
}
