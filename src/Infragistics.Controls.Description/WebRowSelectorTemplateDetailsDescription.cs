/*
 * Holds the values given to a row-selector template: the row's index as a double, its row ID and
 * key as untyped objects, and whether it is selected. Unlike the event classes, it derives from
 * Description directly and defines no __marshalByValue fields. Each setter stores the value and
 * calls MarkDirty with the property name, which is the key in the metadata table.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowSelectorTemplateDetailsDescription : Description
  {
    /// <summary>
    /// Until set, the two value-type fields are 0 and false and the two object fields are null.
    /// </summary>
    private double _index;
    private object _rowID;
    private object _key;
    private bool _selected;
    public virtual string Type
    {
      get
      {
        return "WebRowSelectorTemplateDetails";
      }
    }
    public WebRowSelectorTemplateDetailsDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("index")]
    public double Index
    {
      get
      {
        return this._index;
      }
      set
      {
        this._index = value;
        this.MarkDirty("Index");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("rowID")]
    public object RowID
    {
      get
      {
        return this._rowID;
      }
      set
      {
        this._rowID = value;
        this.MarkDirty("RowID");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("key")]
    public object Key
    {
      get
      {
        return this._key;
      }
      set
      {
        this._key = value;
        this.MarkDirty("Key");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("selected")]
    public bool Selected
    {
      get
      {
        return this._selected;
      }
      set
      {
        this._selected = value;
        this.MarkDirty("Selected");
      }
    }
  }
}
