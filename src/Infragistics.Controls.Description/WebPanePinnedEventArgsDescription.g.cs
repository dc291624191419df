using Infragistics.Controls.Layouts;
using Infragistics.Controls.Grids;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PanePinnedEventArgs 
	/// </summary>
	public partial class WebPanePinnedEventArgsDescription : Description
	{
        public virtual string Type { get { return  "WebPanePinnedEventArgs";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPanePinnedEventArgsDescription"/> class.
        /// </summary>
		public WebPanePinnedEventArgsDescription()
		{
		}

		WebContentPaneDescription _sourcePane;

		/// <summary>
		/// Gets or sets the value of the "sourcePane" property.
		/// </summary>
		[ClientName("sourcePane")]
		public WebContentPaneDescription SourcePane
		{
			get { return this._sourcePane; }
			set { this._sourcePane = value; MarkDirty("SourcePane"); }
		}

		WebContentPaneDescription[] _panes;

		/// <summary>
		/// Gets or sets the value of the "panes" property.
		/// </summary>
		[ClientName("panes")]
		public WebContentPaneDescription[] Panes
		{
			get { return this._panes; }
			set { this._panes = value; MarkDirty("Panes"); }
		}

		bool _newValue;

		/// <summary>
		/// Gets or sets the value of the "newValue" property.
		/// </summary>
		[ClientName("newValue")]
		public bool NewValue
		{
			get { return this._newValue; }
			set { this._newValue = value; MarkDirty("NewValue"); }
		}

		string _location;

		/// <summary>
		/// Gets or sets the value of the "location" property.
		/// </summary>
		[ClientName("location")]
		public string Location
		{
			get { return this._location; }
			set { this._location = value; MarkDirty("Location"); }
		}
	}
}
