/*
 * Describes a data clone strategy with no properties, only the Type name "WebDataCloneStrategy",
 * which its metadata class uses as the key for this constructor.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.DataSources;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDataCloneStrategyDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebDataCloneStrategyDescription
	: Description
{
	public virtual string Type
	{ 
		get
		{
			return "WebDataCloneStrategy";
		}
	}

	public WebDataCloneStrategyDescription() : base()
	{
	}
}
