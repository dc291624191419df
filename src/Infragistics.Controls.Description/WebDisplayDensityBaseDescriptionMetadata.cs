using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDisplayDensityBaseDescriptionMetadata</name>
#endregion
public class WebDisplayDensityBaseDescriptionMetadata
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

		// DensityChangedEventArgs metadata is registered once this type is marked, so it is
		// present alongside the OnDensityChangedRef event entry.
		WebDensityChangedEventArgsDescriptionMetadata.Register( context );
	}
	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		// There is no base FillMetadata call, so this type starts from an empty dictionary.
		metadata["__qualifiedNameTS"] = "String:DisplayDensityBase";

		metadata["__tagNameWC"] = "String:igc-display-density-base";

		metadata["__packageNameWC"] = "String:grids";

		metadata["DisplayDensity"] = "ExportedType:string:DisplayDensity";
		metadata["DisplayDensity@names"] = "Comfortable;Cosy;Compact";

		// The entry names the client event onDensityChanged with a customEvent suffix, while the
		// property key keeps its Ref ending.
		metadata["OnDensityChangedRef"] = "EventRef::onDensityChanged:customEvent";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebDisplayDensityBase'  and adds metadata about types of  properties  contained in the 
	/// instance of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// Must run first so _metadata is not null when it reaches context.Register.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebDisplayDensityBase", () =>
		{
			return new WebDisplayDensityBaseDescription();
		});
		context.Register("WebDisplayDensityBase", _metadata);
	}
}
