/*
 * Describes one filtering operation with a name, an icon name and two flags, and registers its
 * metadata. It registers no other types. The operand metadata registers it for the elements of the
 * Operations array. Each setter stores its value and then calls MarkDirty with the property's C#
 * name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringOperationDescriptionMetadata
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
			// No dependent types follow, so an early return skips only MarkSeen.
			context.MarkSeen(_metadata);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:FilteringOperation";
			metadata["__packageNameWC"] = "String:grids";
			// The dictionary has seven entries in all: three marker entries and one for each
			// property.
			metadata["__isPlainObject"] = "Boolean";
			metadata["Name"] = "String";
			metadata["IsUnary"] = "Boolean";
			metadata["IconName"] = "String";
			metadata["Hidden"] = "Boolean";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringOperation", () => { return new WebFilteringOperationDescription(); });
			context.Register("WebFilteringOperation", _metadata);
		}
	}

	#region WebFilteringOperationDescription

	[DontHide]
	[DontObfuscate]
	public class WebFilteringOperationDescription : Description
	{
		public virtual string Type
		{
			// Returns WebFilteringOperation, the name that Register uses for the constructor and
			// the metadata.
			get { return "WebFilteringOperation"; }
		}

		public WebFilteringOperationDescription() 
		{
		}

		#region Name

		private string _name;

		[ClientName("name")]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
				MarkDirty("Name");
			}
		}

		#endregion

		#region IsUnary

		/// <summary>
		/// Both flags start as false and both strings start as null until a setter runs.
		/// </summary>
		private bool _isUnary;

		[ClientName("isUnary")]
		public bool IsUnary
		{
			get
			{
				return this._isUnary;
			}
			set
			{
				this._isUnary = value;
				// MarkDirty runs on every set, including setting false when the value is already
				// false.
				MarkDirty("IsUnary");
			}
		}

		#endregion

		#region IconName

		private string _iconName;

		[ClientName("iconName")]
		public string IconName
		{
			get
			{
				return this._iconName;
			}
			set
			{
				this._iconName = value;
				MarkDirty("IconName");
			}
		}

		#endregion

		#region Hidden

		private bool _hidden;

		[ClientName("hidden")]
		public bool Hidden
		{
			get
			{
				return this._hidden;
			}
			set
			{
				this._hidden = value;
				MarkDirty("Hidden");
			}
		}

		#endregion
	}

	#endregion // WebFilteringOperationDescription
}
