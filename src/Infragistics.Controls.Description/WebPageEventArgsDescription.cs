/*
 * Describes page event arguments whose one property, Detail, holds a
 * WebPageEventArgsDetailDescription. It keeps a static by-value flag and the alias PageEventArgs,
 * the same name its metadata records under __qualifiedNameTS. Registering it marks the shared
 * dictionary seen and then registers the detail type's metadata as well.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebPageEventArgsDescription: Description
{
	/// <summary>
	/// Detail stays null until set; its setter stores the reference and calls MarkDirty with
	/// Detail.
	/// </summary>
	private WebPageEventArgsDetailDescription _detail;

	[System.Runtime.CompilerServices.DontObfuscate] private static bool __marshalByValue = true;
	[System.Runtime.CompilerServices.DontObfuscate] private static string __marshalByValueAlias = "PageEventArgs";
	
	public virtual string Type
	{
		get
		{
			return "WebPageEventArgs";
		}
	}
	
	public WebPageEventArgsDescription(): base()
	{
	}
	
	[System.Runtime.CompilerServices.ClientName("detail")] public WebPageEventArgsDetailDescription Detail
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			this.MarkDirty("Detail");
		}
	}
	}

public class WebPageEventArgsDescriptionMetadata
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
		// Registers the detail type only after this type is marked seen, and only on passes that
		// do not return early above.
		Infragistics.Controls.Description.WebPageEventArgsDetailDescriptionMetadata.Register(context);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:PageEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Detail"] = "ExportedType:WebPageEventArgsDetail";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		// Register runs its three steps in this order on every call. Only the MarkSeen and
		// dependency steps inside EnsureMetadata depend on whether the context already knew the
		// dictionary.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebPageEventArgs", () => new WebPageEventArgsDescription());
		context.Register("WebPageEventArgs", _metadata);
	}
	}
}
