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
	/// WebPaginator 
	/// </summary>
	public partial class WebPaginatorDescription : WebDisplayDensityBaseElementDescription
	{
        public override string Type { get { return  "WebPaginator";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPaginatorDescription"/> class.
        /// </summary>
		public WebPaginatorDescription()
		{
		}

		double _totalPages;

		/// <summary>
		/// Gets or sets the value of the "totalPages" property.
		/// </summary>
		[ClientName("totalPages")]
		public double TotalPages
		{
			get { return this._totalPages; }
			set { this._totalPages = value; MarkDirty("TotalPages"); }
		}

		double _page;

		/// <summary>
		/// Gets or sets the value of the "page" property.
		/// </summary>
		[ClientName("page")]
		public double Page
		{
			get { return this._page; }
			set { this._page = value; MarkDirty("Page"); }
		}

		double _perPage;

		/// <summary>
		/// Gets or sets the value of the "perPage" property.
		/// </summary>
		[ClientName("perPage")]
		public double PerPage
		{
			get { return this._perPage; }
			set { this._perPage = value; MarkDirty("PerPage"); }
		}

		double _totalRecords;

		/// <summary>
		/// Gets or sets the value of the "totalRecords" property.
		/// </summary>
		[ClientName("totalRecords")]
		public double TotalRecords
		{
			get { return this._totalRecords; }
			set { this._totalRecords = value; MarkDirty("TotalRecords"); }
		}

		double[] _selectOptions;

		/// <summary>
		/// Gets or sets the value of the "selectOptions" property.
		/// </summary>
		[ClientName("selectOptions")]
		public double[] SelectOptions
		{
			get { return this._selectOptions; }
			set { this._selectOptions = value; MarkDirty("SelectOptions"); }
		}

		WebOverlaySettingsDescription _overlaySettings;

		/// <summary>
		/// Gets or sets the value of the "overlaySettings" property.
		/// </summary>
		[ClientName("overlaySettings")]
		public WebOverlaySettingsDescription OverlaySettings
		{
			get { return this._overlaySettings; }
			set { this._overlaySettings = value; MarkDirty("OverlaySettings"); }
		}

		WebPaginatorResourceStringsDescription _resourceStrings;

		/// <summary>
		/// Gets or sets the value of the "resourceStrings" property.
		/// </summary>
		[ClientName("resourceStrings")]
		public WebPaginatorResourceStringsDescription ResourceStrings
		{
			get { return this._resourceStrings; }
			set { this._resourceStrings = value; MarkDirty("ResourceStrings"); }
		}

		string _perPageChange;

		/// <summary>
		/// Gets or sets the value of the "perPageChange" property.
		/// </summary>
		[ClientName("perPageChangeRef"), NativeProperty()]
		public string PerPageChangeRef
		{
			get { return this._perPageChange; }
			set { this._perPageChange = value; MarkDirty("PerPageChangeRef"); }
		}

		string _pageChange;

		/// <summary>
		/// Gets or sets the value of the "pageChange" property.
		/// </summary>
		[ClientName("pageChangeRef"), NativeProperty()]
		public string PageChangeRef
		{
			get { return this._pageChange; }
			set { this._pageChange = value; MarkDirty("PageChangeRef"); }
		}

		string _paging;

		/// <summary>
		/// Gets or sets the value of the "paging" property.
		/// </summary>
		[ClientName("pagingRef"), NativeProperty()]
		public string PagingRef
		{
			get { return this._paging; }
			set { this._paging = value; MarkDirty("PagingRef"); }
		}

		string _pagingDone;

		/// <summary>
		/// Gets or sets the value of the "pagingDone" property.
		/// </summary>
		[ClientName("pagingDoneRef"), NativeProperty()]
		public string PagingDoneRef
		{
			get { return this._pagingDone; }
			set { this._pagingDone = value; MarkDirty("PagingDoneRef"); }
		}
	}
}
