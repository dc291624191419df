/*
 * Registers a description type for a filtering expressions tree or operation. It carries only a
 * qualified name and a Type string, has no properties and registers no other types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringExpressionsTreeOrFilteringOperationDescriptionMetadata
	{

		private static Dictionary<string, string> _metadata;

		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}
			// Nothing follows the marking, so the HasMetadata check only decides whether MarkSeen
			// runs. Register adds the constructor and the metadata either way.
			if (context.HasMetadata(_metadata))
			{
				return;
			}
			context.MarkSeen(_metadata);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// This single qualified-name entry is the whole dictionary.
			metadata["__qualifiedNameTS"] = "String:FilteringExpressionsTreeOrFilteringOperation";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringExpressionsTreeOrFilteringOperation", () => { return new WebFilteringExpressionsTreeOrFilteringOperationDescription(); });
			context.Register("WebFilteringExpressionsTreeOrFilteringOperation", _metadata);
		}
	}

	#region WebFilteringExpressionsTreeOrFilteringOperationDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringExpressionsTreeOrFilteringOperationDescription : Description
	{
		/// <summary>
		/// Returns the same name that Register uses for the constructor and the metadata.
		/// </summary>
		public virtual string Type
		{
			get { return "WebFilteringExpressionsTreeOrFilteringOperation"; }
		}

		public WebFilteringExpressionsTreeOrFilteringOperationDescription() 
		{
		}
	}

	#endregion // WebFilteringExpressionsTreeOrFilteringOperationDescription
}
