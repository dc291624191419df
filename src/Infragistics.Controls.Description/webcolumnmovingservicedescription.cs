/*
 * Describes the service behind column moving as a description with no properties. Its metadata map
 * holds only a qualified name and a package name; unlike the event-args maps here, it has no
 * plain-object flag. Register fills the static map once per process, marks it for the context and
 * adds a factory and the map under "WebColumnMovingService".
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
/// The service used by the Column moving operation.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnMovingServiceDescription : Description
{	

	#region Type Information

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public virtual string Type
	{
		get
		{
			// Must equal the key passed to RegisterDescriptionConstructor and context.Register
			// below.
			return "WebColumnMovingService";
		}
	}
	#endregion




	public WebColumnMovingServiceDescription()
	{
	}
} 

public class WebColumnMovingServiceDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnMovingServiceDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		// No dependency is registered after marking, because the map names no other type.
		context.MarkSeen(_metadata);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ColumnMovingService";
		// Only these two keys are set, and no base map is copied in.
		metadata["__packageNameWC"] = "String:grids";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnMovingService", () =>
		{
			return new WebColumnMovingServiceDescription();
		});
		context.Register("WebColumnMovingService", _metadata);
	}
} 
} 
