using Infragistics.Controls.Layouts;
using Infragistics.Controls.Grids;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PaneCloseEventArgs 
	/// </summary>
	public partial class WebPaneCloseEventArgsDescription : Description
	{
        public virtual string Type { get { return  "WebPaneCloseEventArgs";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPaneCloseEventArgsDescription"/> class.
        /// </summary>
		public WebPaneCloseEventArgsDescription()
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
	}
}
