using Infragistics.Controls.Layouts;
using Infragistics.Controls.Grids;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PaneDragOverEventArgs 
	/// </summary>
	public partial class WebPaneDragOverEventArgsDescription : Description
	{
        public virtual string Type { get { return  "WebPaneDragOverEventArgs";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPaneDragOverEventArgsDescription"/> class.
        /// </summary>
		public WebPaneDragOverEventArgsDescription()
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

		WebPaneDragActionDescription _action;

		/// <summary>
		/// Gets or sets the value of the "action" property.
		/// </summary>
		[ClientName("action")]
		public WebPaneDragActionDescription Action
		{
			get { return this._action; }
			set { this._action = value; MarkDirty("Action"); }
		}

		bool _isValid;

		/// <summary>
		/// Gets or sets the value of the "isValid" property.
		/// </summary>
		[ClientName("isValid")]
		public bool IsValid
		{
			get { return this._isValid; }
			set { this._isValid = value; MarkDirty("IsValid"); }
		}
	}
}
