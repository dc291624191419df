/*
 * Describes event arguments whose single payload, Detail, is a number held as a double. The
 * description is registered under WebNumberEventArgs with a metadata dictionary that types Detail
 * as Number:double. On the client side the property is named detail.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebNumberEventArgsDescription: Description
{
	private double _detail;

	
	public virtual string Type
	{
		get
		{
			return "WebNumberEventArgs";
		}
	}
	
	public WebNumberEventArgsDescription(): base()
	{
	}
	
	[System.Runtime.CompilerServices.ClientName("detail")] public double Detail
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			// MarkDirty receives Detail, the same string FillMetadata uses as this property's key.
			this.MarkDirty("Detail");
		}
	}
	}

public class WebNumberEventArgsDescriptionMetadata
{
	private static System.Collections.Generic.Dictionary<string, string> _metadata;
	private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new System.Collections.Generic.Dictionary<string, string>();
			FillMetadata(_metadata);
		}
		// The dictionary is shared by every context, and each context reports through HasMetadata
		// whether it already knows it.
		if (context.HasMetadata(_metadata))
		{
			return ;
		}
		context.MarkSeen(_metadata);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:NumberEventArgs";
		metadata["Detail"] = "Number:double";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebNumberEventArgs", () => new WebNumberEventArgsDescription());
		context.Register("WebNumberEventArgs", _metadata);
	}
	}
}
