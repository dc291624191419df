using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDensityChangedEventArgsDescriptionMetadata</name>
#endregion
public class WebDensityChangedEventArgsDescriptionMetadata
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
		// Marked before the Detail type is registered, so a path that leads back here stops at the
		// HasMetadata check.
		context.MarkSeen( _metadata );

		WebDensityChangedEventArgsDetailDescriptionMetadata.Register( context );
	}
	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:DensityChangedEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Detail"] = "ExportedType:WebDensityChangedEventArgsDetail";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebDensityChangedEventArgs'  and adds metadata about types of  properties  contained 
	/// in the instance of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// Must run first so _metadata is not null when it reaches context.Register.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebDensityChangedEventArgs", () =>
		{
			return new WebDensityChangedEventArgsDescription();
		});
		context.Register("WebDensityChangedEventArgs", _metadata);
	}
}
