/*
 * Describes the navbar element under the type name WebNavbar, with no properties besides that
 * name. Its metadata records the client-side name and the tag igc-navbar.
 * WebNavbarDescriptionModule gives callers a single Register entry point that forwards to the
 * metadata class.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebNavbarDescription: Description
{

	
	public virtual string Type
	{
		get
		{
			return "WebNavbar";
		}
	}
	
	public WebNavbarDescription(): base()
	{
	}
	}

public class WebNavbarDescriptionMetadata
{
	private static System.Collections.Generic.Dictionary<string, string> _metadata;
	private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new System.Collections.Generic.Dictionary<string, string>();
			FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return ;
		}
		context.MarkSeen(_metadata);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:Navbar";
		// Keys starting with a double underscore describe the type itself rather than one of its
		// properties; this one holds the web component tag name.
		metadata["__tagNameWC"] = "String:igc-navbar";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebNavbar", () => new WebNavbarDescription());
		context.Register("WebNavbar", _metadata);
	}
	}
	
	[System.Runtime.CompilerServices.DontObfuscateAttribute] public  class WebNavbarDescriptionModule
{
	/// <summary>
	/// Only forwards to WebNavbarDescriptionMetadata.Register, so calling it twice runs the same
	/// registration steps twice.
	/// </summary>
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		WebNavbarDescriptionMetadata.Register(context);
	}
	
	}
}
