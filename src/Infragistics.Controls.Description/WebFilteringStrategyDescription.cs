/*
 * Registers a filtering strategy description that carries only marker entries and a Type string.
 * It has no properties and registers no other types, so registering it adds only its own
 * constructor and metadata.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringStrategyDescriptionMetadata
	{

		private static Dictionary<string, string> _metadata;

		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}
			// Nothing else follows in this method, so the check only decides whether MarkSeen
			// runs.
			if (context.HasMetadata(_metadata))
			{
				return;
			}
			context.MarkSeen(_metadata);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// These three marker entries make up the whole dictionary.
			metadata["__qualifiedNameTS"] = "String:FilteringStrategy";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringStrategy", () => { return new WebFilteringStrategyDescription(); });
			context.Register("WebFilteringStrategy", _metadata);
		}
	}

	#region WebFilteringStrategyDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringStrategyDescription : Description
	{
		/// <summary>
		/// Matches the name given to both registrations in Register.
		/// </summary>
		public virtual string Type
		{
			get { return "WebFilteringStrategy"; }
		}

		public WebFilteringStrategyDescription() 
		{
		}
	}

	#endregion // WebFilteringStrategyDescription
}
