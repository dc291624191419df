using Infragistics.Controls.Grids;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PaginatorResourceStrings 
	/// </summary>
	public partial class WebPaginatorResourceStringsDescription : Description
	{
        public virtual string Type { get { return  "WebPaginatorResourceStrings";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPaginatorResourceStringsDescription"/> class.
        /// </summary>
		public WebPaginatorResourceStringsDescription()
		{
		}

		string _igx_paginator_label;

		/// <summary>
		/// Gets or sets the value of the "igx_paginator_label" property.
		/// </summary>
		[ClientName("igx_paginator_label")]
		public string Igx_paginator_label
		{
			get { return this._igx_paginator_label; }
			set { this._igx_paginator_label = value; MarkDirty("Igx_paginator_label"); }
		}

		string _igx_paginator_pager_text;

		/// <summary>
		/// Gets or sets the value of the "igx_paginator_pager_text" property.
		/// </summary>
		[ClientName("igx_paginator_pager_text")]
		public string Igx_paginator_pager_text
		{
			get { return this._igx_paginator_pager_text; }
			set { this._igx_paginator_pager_text = value; MarkDirty("Igx_paginator_pager_text"); }
		}

		string _igx_paginator_first_page_button_text;

		/// <summary>
		/// Gets or sets the value of the "igx_paginator_first_page_button_text" property.
		/// </summary>
		[ClientName("igx_paginator_first_page_button_text")]
		public string Igx_paginator_first_page_button_text
		{
			get { return this._igx_paginator_first_page_button_text; }
			set { this._igx_paginator_first_page_button_text = value; MarkDirty("Igx_paginator_first_page_button_text"); }
		}

		string _igx_paginator_previous_page_button_text;

		/// <summary>
		/// Gets or sets the value of the "igx_paginator_previous_page_button_text" property.
		/// </summary>
		[ClientName("igx_paginator_previous_page_button_text")]
		public string Igx_paginator_previous_page_button_text
		{
			get { return this._igx_paginator_previous_page_button_text; }
			set { this._igx_paginator_previous_page_button_text = value; MarkDirty("Igx_paginator_previous_page_button_text"); }
		}

		string _igx_paginator_last_page_button_text;

		/// <summary>
		/// Gets or sets the value of the "igx_paginator_last_page_button_text" property.
		/// </summary>
		[ClientName("igx_paginator_last_page_button_text")]
		public string Igx_paginator_last_page_button_text
		{
			get { return this._igx_paginator_last_page_button_text; }
			set { this._igx_paginator_last_page_button_text = value; MarkDirty("Igx_paginator_last_page_button_text"); }
		}

		string _igx_paginator_next_page_button_text;

		/// <summary>
		/// Gets or sets the value of the "igx_paginator_next_page_button_text" property.
		/// </summary>
		[ClientName("igx_paginator_next_page_button_text")]
		public string Igx_paginator_next_page_button_text
		{
			get { return this._igx_paginator_next_page_button_text; }
			set { this._igx_paginator_next_page_button_text = value; MarkDirty("Igx_paginator_next_page_button_text"); }
		}
	}
}
