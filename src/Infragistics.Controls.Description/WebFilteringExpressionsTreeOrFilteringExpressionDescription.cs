/*
 * Registers a description type that carries only a qualified name and a Type string, with no
 * properties and no dependent types. The expressions tree metadata and the tree detail metadata
 * both register it for their FilteringOperands entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringExpressionsTreeOrFilteringExpressionDescriptionMetadata
	{

		private static Dictionary<string, string> _metadata;

		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}
			// There are no dependent types, so this check only decides whether MarkSeen runs.
			// Register adds the constructor and the metadata either way.
			if (context.HasMetadata(_metadata))
			{
				return;
			}
			context.MarkSeen(_metadata);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// This one entry is the whole dictionary.
			metadata["__qualifiedNameTS"] = "String:FilteringExpressionsTreeOrFilteringExpression";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringExpressionsTreeOrFilteringExpression", () => { return new WebFilteringExpressionsTreeOrFilteringExpressionDescription(); });
			context.Register("WebFilteringExpressionsTreeOrFilteringExpression", _metadata);
		}
	}

	#region WebFilteringExpressionsTreeOrFilteringExpressionDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringExpressionsTreeOrFilteringExpressionDescription : Description
	{
		/// <summary>
		/// Matches the name passed to RegisterDescriptionConstructor and to Register.
		/// </summary>
		public virtual string Type
		{
			get { return "WebFilteringExpressionsTreeOrFilteringExpression"; }
		}

		public WebFilteringExpressionsTreeOrFilteringExpressionDescription() 
		{
		}
	}

	#endregion // WebFilteringExpressionsTreeOrFilteringExpressionDescription
}
