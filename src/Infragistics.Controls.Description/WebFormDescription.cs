/*
 * Describes a form with a no-validate flag and two reference strings, one for submit and one for
 * reset. Each value is stored in a field and reported through MarkDirty when it is set.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
	#region WebFormDescription

	[DontHide]
	[DontObfuscate]
	public class WebFormDescription : Description
	{
		public virtual string Type
		{
			// Returns WebForm as the type name of this description.
			get { return "WebForm"; }
		}

		public WebFormDescription() 
		{
		}

		#region Novalidate

		/// <summary>
		/// Defaults to false until it is set.
		/// </summary>
		private bool _novalidate;

		[ClientName("novalidate")]
		public bool Novalidate
		{
			get
			{
				return this._novalidate;
			}
			set
			{
				this._novalidate = value;
				MarkDirty("Novalidate");
			}
		}

		#endregion

		#region SubmitRef

		/// <summary>
		/// The field names drop the Ref suffix, while MarkDirty uses SubmitRef and ClientName uses
		/// submitRef.
		/// </summary>
		private string _submit;

		[NativeProperty]
		[ClientName("submitRef")]
		public string SubmitRef
		{
			get
			{
				return this._submit;
			}
			set
			{
				this._submit = value;
				MarkDirty("SubmitRef");
			}
		}

		#endregion

		#region ResetRef

		private string _reset;

		[NativeProperty]
		[ClientName("resetRef")]
		public string ResetRef
		{
			get
			{
				return this._reset;
			}
			set
			{
				this._reset = value;
				MarkDirty("ResetRef");
			}
		}

		#endregion
	}

	#endregion // WebFormDescription
}
