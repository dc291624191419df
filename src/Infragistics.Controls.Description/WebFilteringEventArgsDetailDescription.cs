/*
 * Describes the detail of a filtering event and registers its metadata. FillMetadata copies the
 * cancelable event detail entries and then adds its own. EnsureMetadata builds that static
 * dictionary once and pulls in the expressions tree type. Register then adds the constructor and
 * the metadata under the name that the overriding Type property returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringEventArgsDetailDescriptionMetadata
	{

		private static Dictionary<string, string> _metadata;

		private static void EnsureMetadata(TypeDescriptionContext context)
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
			WebFilteringExpressionsTreeDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// Base entries go in first. The indexer replaces an existing key instead of throwing,
			// so any key the base also writes keeps the value set below.
			WebCancelableEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:FilteringEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["FilteringExpressions"] = "ExportedType:WebFilteringExpressionsTree";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringEventArgsDetail", () => { return new WebFilteringEventArgsDetailDescription(); });
			context.Register("WebFilteringEventArgsDetail", _metadata);
		}
	}

	#region WebFilteringEventArgsDetailDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringEventArgsDetailDescription : WebCancelableEventArgsDetailDescription
	{
		public override string Type
		{
			get { return "WebFilteringEventArgsDetail"; }
		}

		public WebFilteringEventArgsDetailDescription() 
		{
		}

		#region FilteringExpressions

		private WebFilteringExpressionsTreeDescription _filteringExpressions;

		[ClientName("filteringExpressions")]
		public WebFilteringExpressionsTreeDescription FilteringExpressions
		{
			get
			{
				return this._filteringExpressions;
			}
			set
			{
				this._filteringExpressions = value;
				// Every assignment calls MarkDirty with the C# property name rather than the
				// client name, even when the value has not changed.
				MarkDirty("FilteringExpressions");
			}
		}

		#endregion

		/// <summary>
		/// The alias equals the qualified name set in the metadata, without its String: tag.
		/// </summary>
		[DontObfuscate]
		private static bool __marshalByValue = true;
		[DontObfuscate]
		private static string __marshalByValueAlias = "FilteringEventArgsDetail";
	}

	#endregion // WebFilteringEventArgsDetailDescription
}
