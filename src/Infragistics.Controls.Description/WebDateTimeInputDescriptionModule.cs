using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDateTimeInputDescriptionModule</name>
#endregion
[DontObfuscate]
public class WebDateTimeInputDescriptionModule
{
	/// <summary>
	/// Registers all metadata for controls in the module.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// The base mask input module is registered first. Inherited keys still come from
		// FillMetadata, not from this call.
		WebMaskInputBaseDescriptionModule.Register( context );

		//Register description metadata for each object
		WebDateTimeInputDescriptionMetadata.Register( context );
	}
}
