using Infragistics.Controls.Layouts;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PaneDragAction 
	/// </summary>
	public partial class WebPaneDragActionDescription : Description
	{
        public virtual string Type { get { return  "WebPaneDragAction";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPaneDragActionDescription"/> class.
        /// </summary>
		public WebPaneDragActionDescription()
		{
		}
	}
}
