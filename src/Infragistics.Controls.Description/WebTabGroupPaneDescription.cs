/*
 * Holds the settings of a tab group pane as a description object. Each property setter stores the
 * value and then calls MarkDirty with that property's own name. The class derives from
 * WebDockManagerPaneDescription and overrides Type, which always returns "WebTabGroupPane", the
 * same key its metadata class registers under.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebTabGroupPaneDescription : Infragistics.Controls.Description.WebDockManagerPaneDescription
	{
		string _id;
		string _paneType;
		Infragistics.Controls.Description.WebContentPaneDescription[] _panes;
		double _size;
		/// <summary>
		/// SelectedIndex is kept as a double to match the Number:double entry in its metadata, so
		/// an index of 2 is stored as 2.0.
		/// </summary>
		double _selectedIndex;
		bool _allowEmpty;

		public override string Type
		{
			get
			{
				return "WebTabGroupPane";
			}
		}
		public WebTabGroupPaneDescription()
		{
		}
		[System.Runtime.CompilerServices.ClientName("id")]
		public string Id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
				MarkDirty("Id");
			}
		}
		[System.Runtime.CompilerServices.ClientName("paneType")]
		public string PaneType
		{
			get
			{
				return this._paneType;
			}
			set
			{
				this._paneType = value;
				MarkDirty("PaneType");
			}
		}
		[System.Runtime.CompilerServices.ClientName("panes")]
		public Infragistics.Controls.Description.WebContentPaneDescription[] Panes
		{
			get
			{
				return this._panes;
			}
			set
			{
				this._panes = value;
				MarkDirty("Panes");
			}
		}
		[System.Runtime.CompilerServices.ClientName("size")]
		public double Size
		{
			get
			{
				return this._size;
			}
			set
			{
				this._size = value;
				MarkDirty("Size");
			}
		}
		[System.Runtime.CompilerServices.ClientName("selectedIndex")]
		public double SelectedIndex
		{
			get
			{
				return this._selectedIndex;
			}
			set
			{
				this._selectedIndex = value;
				MarkDirty("SelectedIndex");
			}
		}
		[System.Runtime.CompilerServices.ClientName("allowEmpty")]
		public bool AllowEmpty
		{
			get
			{
				return this._allowEmpty;
			}
			set
			{
				this._allowEmpty = value;
				MarkDirty("AllowEmpty");
			}
		}


        /// <summary>
        /// These static fields are declared with new, so they hide any same-named inherited member.
        /// The alias "TabGroupPane" matches the suffix of the __qualifiedNameTS entry written by
        /// the metadata class.
        /// </summary>
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new bool __marshalByValue = true; 
        [System.Runtime.CompilerServices.DontObfuscateAttribute()] private static new string __marshalByValueAlias = "TabGroupPane";
    }
}
