/*
 * Describes the checkbox by reusing the checkbox base metadata and adding Indeterminate, then
 * registers a factory and the dictionary under "WebCheckbox". Its dictionary is separate from the
 * base one, so marking it seen says nothing about the base; WebCheckboxDescriptionModule registers
 * the base on its own.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	public class WebCheckboxDescriptionMetadata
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
			// The base entries are copied first so that the two name lines below overwrite them:
			// "__tagNameWC" ends as "String:igc-checkbox", not the base's
			// "String:igc-checkbox-base".
			WebCheckboxBaseDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:Checkbox";
			metadata["__tagNameWC"] = "String:igc-checkbox";
				metadata["Indeterminate"] = "Boolean";
		}
		public static void Register (TypeDescriptionContext context)
		{
			WebCheckboxDescriptionMetadata.EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebCheckbox", () => new WebCheckboxDescription());
			context.Register("WebCheckbox", _metadata);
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
	
	class WebCheckboxDescription : WebCheckboxBaseDescription {
		#region Private Members
			private bool _indeterminate;
		#endregion

		#region Public Properties
			/// <summary>
			/// Returns the key that Register uses, replacing the base's "WebCheckboxBase".
			/// </summary>
			public override string Type
			{
			    get { return "WebCheckbox"; }
			}
		[ClientNameAttribute("indeterminate")]
				public bool Indeterminate
				{
				    get
				    {
				        return _indeterminate;
				    }
				    set
				    {
				        _indeterminate = value;
				        MarkDirty("Indeterminate");
				    }
				}
		#endregion
	}
}
