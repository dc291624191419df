/*
 * Describes a grids package type, WebOverlayOutletDirective, that has no properties beyond its
 * type name. Its metadata records the client-side name OverlayOutletDirective and the package name
 * grids. Register hands the context a factory and that dictionary under WebOverlayOutletDirective.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebOverlayOutletDirectiveDescription: Description
{

	
	public virtual string Type
	{
		get
		{
			return "WebOverlayOutletDirective";
		}
	}
	
	public WebOverlayOutletDirectiveDescription(): base()
	{
	}
	}

public class WebOverlayOutletDirectiveDescriptionMetadata
{
	private static System.Collections.Generic.Dictionary<string, string> _metadata;
	private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new System.Collections.Generic.Dictionary<string, string>();
			FillMetadata(_metadata);
		}
		// The check happens after the dictionary exists, so HasMetadata is always given the same
		// non-null instance for this type.
		if (context.HasMetadata(_metadata))
		{
			return ;
		}
		context.MarkSeen(_metadata);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:OverlayOutletDirective";
		metadata["__packageNameWC"] = "String:grids";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebOverlayOutletDirective", () => new WebOverlayOutletDirectiveDescription());
		context.Register("WebOverlayOutletDirective", _metadata);
	}
	}
}
