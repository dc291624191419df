using Infragistics.Controls.Grids;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// PathSegment 
	/// </summary>
	public partial class WebPathSegmentDescription : Description
	{
        public virtual string Type { get { return  "WebPathSegment";} }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPathSegmentDescription"/> class.
        /// </summary>
		public WebPathSegmentDescription()
		{
		}

		object _rowID;

		/// <summary>
		/// Gets or sets the value of the "rowID" property.
		/// </summary>
		[ClientName("rowID")]
		public object RowID
		{
			get { return this._rowID; }
			set { this._rowID = value; MarkDirty("RowID"); }
		}

		string _rowIslandKey;

		/// <summary>
		/// Gets or sets the value of the "rowIslandKey" property.
		/// </summary>
		[ClientName("rowIslandKey")]
		public string RowIslandKey
		{
			get { return this._rowIslandKey; }
			set { this._rowIslandKey = value; MarkDirty("RowIslandKey"); }
		}
	}
}
