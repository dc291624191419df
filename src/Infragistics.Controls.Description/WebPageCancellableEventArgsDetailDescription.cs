/*
 * Describes the detail part of a cancellable page event: the current and next page values, both
 * doubles. It derives from WebCancelableEventArgsDetailDescription and overrides Type. Its
 * FillMetadata starts from the base class's keys before adding its own. Like the outer event args
 * type, it carries a static by-value flag and an alias.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebPageCancellableEventArgsDetailDescription: WebCancelableEventArgsDetailDescription
{
	/// <summary>
	/// Current and Next start at 0 and are doubles, matching their Number:double entries in the
	/// metadata.
	/// </summary>
	private double _current;
	private double _next;

	[System.Runtime.CompilerServices.DontObfuscate] private static bool __marshalByValue = true;
	[System.Runtime.CompilerServices.DontObfuscate] private static string __marshalByValueAlias = "PageCancellableEventArgsDetail";
	
	public override string Type
	{
		get
		{
			return "WebPageCancellableEventArgsDetail";
		}
	}
	
	public WebPageCancellableEventArgsDetailDescription(): base()
	{
	}
	
	[System.Runtime.CompilerServices.ClientName("current")] public double Current
	{
		get
		{
			return this._current;
		}
		set
		{
			this._current = value;
			this.MarkDirty("Current");
		}
	}
	
	[System.Runtime.CompilerServices.ClientName("next")] public double Next
	{
		get
		{
			return this._next;
		}
		set
		{
			this._next = value;
			this.MarkDirty("Next");
		}
	}
	}

public class WebPageCancellableEventArgsDetailDescriptionMetadata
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
		// Nothing is registered after MarkSeen; the properties added here are plain numbers.
		context.MarkSeen(_metadata);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		// Base keys come first, so the type-level keys and the two numbers below overwrite any
		// entry with the same key. For example, __qualifiedNameTS ends as
		// String:PageCancellableEventArgsDetail whatever the base wrote.
		WebCancelableEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:PageCancellableEventArgsDetail";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Current"] = "Number:double";
		metadata["Next"] = "Number:double";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebPageCancellableEventArgsDetail", () => new WebPageCancellableEventArgsDetailDescription());
		context.Register("WebPageCancellableEventArgsDetail", _metadata);
	}
	}
}
