/*
 * Describes a filtering expressions tree event whose single Detail property holds the detail
 * description. When the context's check does not report this dictionary, registering the event
 * registers the detail type. The detail type in turn registers the operand type, so one Register
 * call can reach all three types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringExpressionsTreeEventArgsDescriptionMetadata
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
			WebFilteringExpressionsTreeDetailDescriptionMetadata.Register(context);
		}

		/// <summary>
		/// Only two entries are written here. Detail refers to the detail type by the name that its
		/// own Register uses.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:FilteringExpressionsTreeEventArgs";
			metadata["Detail"] = "ExportedType:WebFilteringExpressionsTreeDetail";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringExpressionsTreeEventArgs", () => { return new WebFilteringExpressionsTreeEventArgsDescription(); });
			context.Register("WebFilteringExpressionsTreeEventArgs", _metadata);
		}
	}

	#region WebFilteringExpressionsTreeEventArgsDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringExpressionsTreeEventArgsDescription : Description
	{
		public virtual string Type
		{
			get { return "WebFilteringExpressionsTreeEventArgs"; }
		}

		public WebFilteringExpressionsTreeEventArgsDescription() 
		{
		}

		#region Detail

		private WebFilteringExpressionsTreeDetailDescription _detail;

		[ClientName("detail")]
		public WebFilteringExpressionsTreeDetailDescription Detail
		{
			get
			{
				return this._detail;
			}
			set
			{
				this._detail = value;
				// Replacing Detail calls MarkDirty. Changing properties on the detail object
				// already held goes through that object's own setters instead.
				MarkDirty("Detail");
			}
		}

		#endregion

		/// <summary>
		/// The alias equals the qualified name in the metadata minus its String: tag.
		/// </summary>
		[DontObfuscate]
		private static bool __marshalByValue = true;
		[DontObfuscate]
		private static string __marshalByValueAlias = "FilteringExpressionsTreeEventArgs";
	}

	#endregion // WebFilteringExpressionsTreeEventArgsDescription
}
