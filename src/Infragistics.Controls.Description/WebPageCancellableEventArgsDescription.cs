/*
 * Describes cancellable page event arguments, with one Detail property holding a
 * WebPageCancellableEventArgsDetailDescription. The class also carries a static by-value flag and
 * an alias equal to its __qualifiedNameTS value. Its metadata points Detail at the exported detail
 * type, and EnsureMetadata registers that detail type's metadata as a dependency.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebPageCancellableEventArgsDescription: Description
{
	private WebPageCancellableEventArgsDetailDescription _detail;

	/// <summary>
	/// The alias PageCancellableEventArgs is the same string as this type's __qualifiedNameTS
	/// entry, without the String: prefix.
	/// </summary>
	[System.Runtime.CompilerServices.DontObfuscate] private static bool __marshalByValue = true;
	[System.Runtime.CompilerServices.DontObfuscate] private static string __marshalByValueAlias = "PageCancellableEventArgs";
	
	public virtual string Type
	{
		get
		{
			return "WebPageCancellableEventArgs";
		}
	}
	
	public WebPageCancellableEventArgsDescription(): base()
	{
	}
	
	[System.Runtime.CompilerServices.ClientName("detail")] public WebPageCancellableEventArgsDetailDescription Detail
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

public class WebPageCancellableEventArgsDescriptionMetadata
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
		// Reached only on a pass that did not find the dictionary already known, so the detail
		// type's metadata is registered on that pass and skipped on later passes that return
		// early.
		Infragistics.Controls.Description.WebPageCancellableEventArgsDetailDescriptionMetadata.Register(context);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:PageCancellableEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Detail"] = "ExportedType:WebPageCancellableEventArgsDetail";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebPageCancellableEventArgs", () => new WebPageCancellableEventArgsDescription());
		context.Register("WebPageCancellableEventArgs", _metadata);
	}
	}
}
