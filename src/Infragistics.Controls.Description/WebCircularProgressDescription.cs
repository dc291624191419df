/*
 * Describes the circular progress component by copying the progress base metadata and replacing
 * its two name entries. It then registers a factory and the dictionary under
 * "WebCircularProgress". The module registers the progress base first, so the base's own
 * registrations are in place before this type. WebCircularProgressDescription adds no properties
 * and only reports its own Type.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	public class WebCircularProgressDescriptionMetadata
	{
		static Dictionary<string, string> _metadata;
		static void EnsureMetadata (TypeDescriptionContext context)
		{
		    if (_metadata == null)
		    {
		        _metadata = new Dictionary<string, string>();
		        FillMetadata(_metadata);
		    }

		    if (context.HasMetadata(_metadata))
		    {
		        return;
		    }

		    context.MarkSeen(_metadata);
		}
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// Copied first so that the two lines below overwrite whatever names the base wrote.
			WebProgressBaseDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:CircularProgress";
			metadata["__tagNameWC"] = "String:igc-circular-progress";
		}
		public static void Register (TypeDescriptionContext context)
		{
			WebCircularProgressDescriptionMetadata.EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebCircularProgress", () => new WebCircularProgressDescription());
			context.Register("WebCircularProgress", _metadata);
		}
	}
}

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;

	[DontObfuscateAttribute]
	public
	
	class WebCircularProgressDescriptionModule {
		
		public static void Register (TypeDescriptionContext context)
		{
			WebProgressBaseDescriptionModule.Register(context);
			WebCircularProgressDescriptionMetadata.Register(context);
		}
	}
}

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	[DontHideAttribute]
	[DontObfuscateAttribute]
	public
	
	class WebCircularProgressDescription : WebProgressBaseDescription {
		#region Public Properties
			/// <summary>
			/// Returns the Register key; every other member comes from WebProgressBaseDescription.
			/// </summary>
			public override string Type
			{
			    get { return "WebCircularProgress"; }
			}
		#endregion
	}
}
