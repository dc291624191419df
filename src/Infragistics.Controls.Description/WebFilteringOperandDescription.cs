/*
 * Describes a filtering operand as an array of operation descriptions and registers its metadata.
 * When the context has not yet marked this dictionary, registering the operand also registers the
 * operation type. That way the element type of Operations gets registered as well.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringOperandDescriptionMetadata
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
			WebFilteringOperationDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:FilteringOperand";
			metadata["__packageNameWC"] = "String:grids";
			// The entry names WebFilteringOperationDescription, which is the element type of the
			// Operations array below.
			metadata["Operations"] = "Array:WebFilteringOperationDescription:FilteringOperation";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringOperand", () => { return new WebFilteringOperandDescription(); });
			context.Register("WebFilteringOperand", _metadata);
		}
	}

	#region WebFilteringOperandDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringOperandDescription : Description
	{
		public virtual string Type
		{
			get { return "WebFilteringOperand"; }
		}

		public WebFilteringOperandDescription() 
		{
		}

		#region Operations

		private WebFilteringOperationDescription[] _operations;

		[ClientName("operations")]
		public WebFilteringOperationDescription[] Operations
		{
			get
			{
				return this._operations;
			}
			set
			{
				this._operations = value;
				// Only replacing the whole array reaches MarkDirty. Writing to one element of the
				// array already held does not pass through this setter.
				MarkDirty("Operations");
			}
		}

		#endregion
	}

	#endregion // WebFilteringOperandDescription
}
