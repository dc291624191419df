using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebColumnVisibilityChangingEventArgsDetailDescriptionMetadata</name>
#endregion
public class WebColumnVisibilityChangingEventArgsDetailDescriptionMetadata
{
	/// <summary>
	/// Built once and shared by every context that registers this type.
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
		// Base keys are copied first, so the entries below replace inherited entries with the same
		// key, such as __qualifiedNameTS.
		WebCancelableEventArgsDetailDescriptionMetadata.FillMetadata(metadata);

		metadata["__qualifiedNameTS"] = "String:ColumnVisibilityChangingEventArgsDetail";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebColumnVisibilityChangingEventArgsDetail'  and adds metadata about types of 
	/// properties  contained in the instance of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// Fills _metadata before it is passed to context.Register. Otherwise it would be null on
		// the first call.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnVisibilityChangingEventArgsDetail", () =>
		{
			return new WebColumnVisibilityChangingEventArgsDetailDescription();
		});
		context.Register("WebColumnVisibilityChangingEventArgsDetail", _metadata);
	}
}
