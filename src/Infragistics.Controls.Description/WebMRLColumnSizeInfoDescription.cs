/*
 * Gives the description system a named type, WebMRLColumnSizeInfo, that has no properties of its
 * own. WebMRLColumnSizeInfoDescriptionMetadata builds one static key-to-string dictionary and
 * shares it with every context. Its Register gives the context a factory for new descriptions and
 * that dictionary, both under the same name.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebMRLColumnSizeInfoDescription: Description
{

	
	public virtual string Type
	{
		get
		{
			return "WebMRLColumnSizeInfo";
		}
	}
	
	public WebMRLColumnSizeInfoDescription(): base()
	{
	}
	}

public class WebMRLColumnSizeInfoDescriptionMetadata
{
	private static System.Collections.Generic.Dictionary<string, string> _metadata;
	private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		// The dictionary is built on the first call from any context and kept afterwards, so later
		// calls reuse it instead of filling a new one.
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
		metadata["__qualifiedNameTS"] = "String:MRLColumnSizeInfo";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebMRLColumnSizeInfo", () => new WebMRLColumnSizeInfoDescription());
		context.Register("WebMRLColumnSizeInfo", _metadata);
	}
	}
}
