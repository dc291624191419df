/*
 * Describes the detail of a page event: the previous and current page values, both doubles. It
 * derives from WebBaseEventArgsDetailDescription and overrides Type. It also declares a static
 * by-value flag and the alias PageEventArgsDetail.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebPageEventArgsDetailDescription: WebBaseEventArgsDetailDescription
{
	/// <summary>
	/// Both values start at 0. Each setter calls MarkDirty with its property name even when the
	/// value is unchanged.
	/// </summary>
	private double _previous;
	private double _current;

	[System.Runtime.CompilerServices.DontObfuscate] private static bool __marshalByValue = true;
	[System.Runtime.CompilerServices.DontObfuscate] private static string __marshalByValueAlias = "PageEventArgsDetail";
	
	public override string Type
	{
		get
		{
			return "WebPageEventArgsDetail";
		}
	}
	
	public WebPageEventArgsDetailDescription(): base()
	{
	}
	
	[System.Runtime.CompilerServices.ClientName("previous")] public double Previous
	{
		get
		{
			return this._previous;
		}
		set
		{
			this._previous = value;
			this.MarkDirty("Previous");
		}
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
	}
}
