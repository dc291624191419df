/*
 * Describes the detail carried by a filtering expressions tree event and registers its metadata.
 * Its metadata entries match the expressions tree's entries apart from the qualified name. Like
 * the tree, it registers the operand type when the context has not yet marked this dictionary. The
 * description class derives from Description, not from the tree description, so the two types keep
 * separate fields and separate Type names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringExpressionsTreeDetailDescriptionMetadata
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
			// Marking comes before the operand registration, so the context is marked before any
			// nested Register call starts.
			context.MarkSeen(_metadata);
			WebFilteringExpressionsTreeOrFilteringExpressionDescriptionMetadata.Register(context);
		}

		/// <summary>
		/// No base FillMetadata runs first, so the dictionary holds exactly the eight entries set
		/// below.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:FilteringExpressionsTreeDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["FilteringOperands"] = "ExportedType:WebFilteringExpressionsTreeOrFilteringExpression";
			metadata["Operator"] = "ExportedType:string:FilteringLogic";
			metadata["Operator@names"] = "And;Or";
			metadata["FieldName"] = "String";
			metadata["TreeType"] = "(wc:Type)ExportedType:string:FilteringExpressionsTreeType";
			metadata["TreeType@names"] = "Regular;Advanced";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringExpressionsTreeDetail", () => { return new WebFilteringExpressionsTreeDetailDescription(); });
			context.Register("WebFilteringExpressionsTreeDetail", _metadata);
		}
	}

	#region WebFilteringExpressionsTreeDetailDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringExpressionsTreeDetailDescription : Description
	{
		/// <summary>
		/// Returns WebFilteringExpressionsTreeDetail, the name under which Register stores the
		/// constructor and the metadata.
		/// </summary>
		public virtual string Type
		{
			get { return "WebFilteringExpressionsTreeDetail"; }
		}

		public WebFilteringExpressionsTreeDetailDescription() 
		{
		}

		#region FilteringOperands

		private WebFilteringExpressionsTreeOrFilteringExpressionDescription _filteringOperands;

		[ClientName("filteringOperands")]
		public WebFilteringExpressionsTreeOrFilteringExpressionDescription FilteringOperands
		{
			get
			{
				return this._filteringOperands;
			}
			set
			{
				this._filteringOperands = value;
				MarkDirty("FilteringOperands");
			}
		}

		#endregion

		#region Operator

		private string _operator;

		[ClientName("operator")]
		public string Operator
		{
			get
			{
				return this._operator;
			}
			set
			{
				this._operator = value;
				// Every set calls MarkDirty with the C# property name, here Operator, even when
				// the new value equals the old one.
				MarkDirty("Operator");
			}
		}

		#endregion

		#region FieldName

		private string _fieldName;

		[ClientName("fieldName")]
		public string FieldName
		{
			get
			{
				return this._fieldName;
			}
			set
			{
				this._fieldName = value;
				MarkDirty("FieldName");
			}
		}

		#endregion

		#region TreeType

		private string _treeType;

		[ClientName("treeType")]
		public string TreeType
		{
			get
			{
				return this._treeType;
			}
			set
			{
				this._treeType = value;
				MarkDirty("TreeType");
			}
		}

		#endregion

		/// <summary>
		/// The alias matches the qualified name in the metadata without its String: tag, which
		/// gives FilteringExpressionsTreeDetail.
		/// </summary>
		[DontObfuscate]
		private static bool __marshalByValue = true;
		[DontObfuscate]
		private static string __marshalByValueAlias = "FilteringExpressionsTreeDetail";
	}

	#endregion // WebFilteringExpressionsTreeDetailDescription
}
