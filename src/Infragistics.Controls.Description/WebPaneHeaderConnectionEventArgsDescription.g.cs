using Infragistics.Controls.Layouts;
using Infragistics.Controls.Grids;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PaneHeaderConnectionEventArgs 
	/// </summary>
	public partial class WebPaneHeaderConnectionEventArgsDescription : Description
	{
        public virtual string Type { get { return  "WebPaneHeaderConnectionEventArgs";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPaneHeaderConnectionEventArgsDescription"/> class.
        /// </summary>
		public WebPaneHeaderConnectionEventArgsDescription()
		{
		}

		WebContentPaneDescription _pane;

		/// <summary>
		/// Gets or sets the value of the "pane" property.
		/// </summary>
		[ClientName("pane")]
		public WebContentPaneDescription Pane
		{
			get { return this._pane; }
			set { this._pane = value; MarkDirty("Pane"); }
		}

		WebPaneHeaderElementDescription _element;

		/// <summary>
		/// Gets or sets the value of the "element" property.
		/// </summary>
		[ClientName("element")]
		public WebPaneHeaderElementDescription Element
		{
			get { return this._element; }
			set { this._element = value; MarkDirty("Element"); }
		}
	}
}
