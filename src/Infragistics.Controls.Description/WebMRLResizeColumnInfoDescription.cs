/*
 * Defines the description for WebMRLResizeColumnInfo, a type whose only content is the name its
 * Type property returns. The paired metadata class fills a static dictionary with the client-side
 * name, the package and the kind. Register then registers a constructor lambda and that dictionary
 * under the key WebMRLResizeColumnInfo.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebMRLResizeColumnInfoDescription: Description
{

	
	public virtual string Type
	{
		get
		{
			return "WebMRLResizeColumnInfo";
		}
	}
	
	public WebMRLResizeColumnInfoDescription(): base()
	{
	}
	}

public class WebMRLResizeColumnInfoDescriptionMetadata
{
	private static System.Collections.Generic.Dictionary<string, string> _metadata;
	private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new System.Collections.Generic.Dictionary<string, string>();
			FillMetadata(_metadata);
		}
		// A context that already holds this dictionary skips MarkSeen, but Register still makes
		// both of its registration calls afterwards in either case.
		if (context.HasMetadata(_metadata))
		{
			return ;
		}
		context.MarkSeen(_metadata);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:MRLResizeColumnInfo";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebMRLResizeColumnInfo", () => new WebMRLResizeColumnInfoDescription());
		context.Register("WebMRLResizeColumnInfo", _metadata);
	}
	}
}
