using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebContentPaneDescriptionModule</name>
#endregion
[DontObfuscate]
public class WebContentPaneDescriptionModule
{
	/// <summary>
	/// Registers all metadata for controls in the module.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// The base pane module is registered first. Inherited keys still come from FillMetadata,
		// not from this call.
		WebDockManagerPaneDescriptionModule.Register( context );

		//Register description metadata for each object
		WebContentPaneDescriptionMetadata.Register( context );
	}
}
