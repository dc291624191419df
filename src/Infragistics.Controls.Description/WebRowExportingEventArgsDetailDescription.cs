/*
 * Holds the detail of a row-exporting event: the row's data as an untyped object, its index as a
 * double, and a Cancel flag. Each setter stores the new value and then reports the property name
 * to MarkDirty. Those names are the keys in the metadata table.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowExportingEventArgsDetailDescription : WebBaseEventArgsDetailDescription
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowExportingEventArgsDetail";
    private object _rowData;
    /// <summary>
    /// A double, to match its "Number:double" metadata entry, and 0 until set.
    /// </summary>
    private double _rowIndex;
    /// <summary>
    /// Defaults to false, and the setter calls MarkDirty even when the value is unchanged.
    /// </summary>
    private bool _cancel;
    public override string Type
    {
      get
      {
        return "WebRowExportingEventArgsDetail";
      }
    }
    public WebRowExportingEventArgsDetailDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("rowData")]
    public object RowData
    {
      get
      {
        return this._rowData;
      }
      set
      {
        this._rowData = value;
        this.MarkDirty("RowData");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("rowIndex")]
    public double RowIndex
    {
      get
      {
        return this._rowIndex;
      }
      set
      {
        this._rowIndex = value;
        this.MarkDirty("RowIndex");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("cancel")]
    public bool Cancel
    {
      get
      {
        return this._cancel;
      }
      set
      {
        this._cancel = value;
        this.MarkDirty("Cancel");
      }
    }
  }
}
