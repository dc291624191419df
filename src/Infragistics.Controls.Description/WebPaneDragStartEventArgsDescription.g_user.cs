using Infragistics.Controls.Layouts;
using Infragistics.Controls.Grids;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PaneDragStartEventArgs 
	/// </summary>
	public partial class WebPaneDragStartEventArgsDescription : Description
	{
        /// <summary>
        /// Must equal the name used at registration, or the description cannot be matched to its
        /// metadata.
        /// </summary>
        public virtual string Type { get { return  "WebPaneDragStartEventArgs";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPaneDragStartEventArgsDescription"/> class.
        /// </summary>
		public WebPaneDragStartEventArgsDescription()
		{
		}

		WebDockManagerPaneDescription _sourcePane;

		/// <summary>
		/// Gets or sets the value of the "sourcePane" property.
		/// </summary>
		[ClientName("sourcePane")]
		public WebDockManagerPaneDescription SourcePane
		{
			get { return this._sourcePane; }
			// Every setter records the property name so that only changed values get applied.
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
			// The array is stored as given, so later edits to its elements are not marked dirty.
			set { this._panes = value; MarkDirty("Panes"); }
		}
	}
}
