using Infragistics.Controls.Layouts;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PaneHeaderElement 
	/// </summary>
	public partial class WebPaneHeaderElementDescription : Description
	{
        public virtual string Type { get { return  "WebPaneHeaderElement";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPaneHeaderElementDescription"/> class.
        /// </summary>
		public WebPaneHeaderElementDescription()
		{
		}

		WebDragServiceDescription _dragService;

		/// <summary>
		/// Gets or sets the value of the "dragService" property.
		/// </summary>
		[ClientName("dragService")]
		public WebDragServiceDescription DragService
		{
			get { return this._dragService; }
			set { this._dragService = value; MarkDirty("DragService"); }
		}
	}
}
