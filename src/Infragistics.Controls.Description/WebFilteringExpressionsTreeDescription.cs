/*
 * Describes a filtering expressions tree and registers its metadata with a type description
 * context. The static dictionary is built on first use and then shared by every context passed in
 * later. When the context's check does not already report the dictionary, registering this type
 * also registers the operand type named by FilteringOperands. Each property setter stores its
 * value and passes the property's name to MarkDirty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringExpressionsTreeDescriptionMetadata
	{

		private static Dictionary<string, string> _metadata;

		/// <summary>
		/// An early return here does not stop Register from adding the constructor and the metadata
		/// afterwards. Only the nested operand registration is skipped.
		/// </summary>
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
			WebFilteringExpressionsTreeOrFilteringExpressionDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:FilteringExpressionsTree";
			metadata["__packageNameWC"] = "String:grids";
			metadata["FilteringOperands"] = "ExportedType:WebFilteringExpressionsTreeOrFilteringExpression";
			metadata["Operator"] = "ExportedType:string:FilteringLogic";
			// The @names entry lists the names for Operator, And and Or, separated by a semicolon.
			// The Operator setter stores any string without checking it against that list.
			metadata["Operator@names"] = "And;Or";
			metadata["FieldName"] = "String";
			metadata["TreeType"] = "(wc:Type)ExportedType:string:FilteringExpressionsTreeType";
			metadata["TreeType@names"] = "Regular;Advanced";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringExpressionsTree", () => { return new WebFilteringExpressionsTreeDescription(); });
			context.Register("WebFilteringExpressionsTree", _metadata);
		}
	}

	#region WebFilteringExpressionsTreeDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringExpressionsTreeDescription : Description
	{
		/// <summary>
		/// Returns the same name that Register uses for the constructor and the metadata.
		/// </summary>
		public virtual string Type
		{
			get { return "WebFilteringExpressionsTree"; }
		}

		public WebFilteringExpressionsTreeDescription() 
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
				// TreeType is a plain string. The metadata lists Regular and Advanced as its
				// names, but the setter stores any value and always calls MarkDirty.
				MarkDirty("TreeType");
			}
		}

		#endregion
	}

	#endregion // WebFilteringExpressionsTreeDescription
}
