/*
 * Describes the detail payload of a column visibility change. It adds no properties of its own: it
 * only overrides Type and keeps an alias without the "Web" prefix, so every value comes from
 * WebCancelableEventArgsDetailDescription.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Grids;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebColumnVisibilityChangingEventArgsDetailDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebColumnVisibilityChangingEventArgsDetailDescription
	: WebCancelableEventArgsDetailDescription
{
	[DontObfuscate]
	private static bool __marshalByValue = true;

	[DontObfuscate]
	private static string __marshalByValueAlias = "ColumnVisibilityChangingEventArgsDetail";

	public override string Type
	{ 
		get
		{
			return "WebColumnVisibilityChangingEventArgsDetail";
		}
	}
	public WebColumnVisibilityChangingEventArgsDetailDescription() : base()
	{
	}
}
