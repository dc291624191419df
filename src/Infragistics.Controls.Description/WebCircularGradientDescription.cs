/*
 * Describes a circular gradient with offset, color and opacity to a TypeDescriptionContext.
 * Register builds the static dictionary on first use, marks it seen per context, and registers a
 * factory plus the dictionary under "WebCircularGradient". There are no dependent types to pull
 * in. WebCircularGradientDescriptionModule only forwards to Register.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	public class WebCircularGradientDescriptionMetadata
	{
		static Dictionary<string, string> _metadata;
		/// <summary>
		/// With no dependents to register, the early return only spares the MarkSeen call.
		/// </summary>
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
		/// <summary>
		/// Offset is tagged as a string, while Opacity is "Number:double", matching the double
		/// property below. The two "__" keys carry the script and element names rather than a
		/// property.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:CircularGradient";
			metadata["__tagNameWC"] = "String:igc-circular-gradient";
				metadata["Offset"] = "String";
				metadata["Color"] = "String";
				metadata["Opacity"] = "Number:double";
		}
		public static void Register (TypeDescriptionContext context)
		{
			WebCircularGradientDescriptionMetadata.EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebCircularGradient", () => new WebCircularGradientDescription());
			context.Register("WebCircularGradient", _metadata);
		}
	}
}

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;

	[DontObfuscateAttribute]
	public
	
	class WebCircularGradientDescriptionModule {
		
		public static void Register (TypeDescriptionContext context)
		{
			WebCircularGradientDescriptionMetadata.Register(context);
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
	
	class WebCircularGradientDescription : Description {
		#region Private Members
			private string _offset;
			private string _color;
			private double _opacity;
		#endregion

		#region Public Properties
			public virtual string Type
			{
			    get { return "WebCircularGradient"; }
			}
		[ClientNameAttribute("offset")]
				public string Offset
				{
				    get
				    {
				        return _offset;
				    }
				    set
				    {
				        _offset = value;
				        MarkDirty("Offset");
				    }
				}
			[ClientNameAttribute("color")]
				public string Color
				{
				    get
				    {
				        return _color;
				    }
				    set
				    {
				        _color = value;
				        MarkDirty("Color");
				    }
				}
			/// <summary>
			/// Any double is stored as given; the setter does no range check before marking
			/// "Opacity" dirty.
			/// </summary>
			[ClientNameAttribute("opacity")]
				public double Opacity
				{
				    get
				    {
				        return _opacity;
				    }
				    set
				    {
				        _opacity = value;
				        MarkDirty("Opacity");
				    }
				}
		#endregion
	}
}
