/*
 * Holds the detail of a row-toggle event: the row's ID as an untyped object, whether the row is
 * expanded, and a Cancel flag. Each setter stores the value and passes the property name to
 * MarkDirty, which matches the key in the metadata table.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowToggleEventArgsDetailDescription : WebBaseEventArgsDetailDescription
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowToggleEventArgsDetail";
    private object _rowID;
    /// <summary>
    /// Both booleans default to false, and setting either marks it dirty even when the value does
    /// not change.
    /// </summary>
    private bool _expanded;
    private bool _cancel;
    /// <summary>
    /// Its value is also the constructor registration name in the metadata class.
    /// </summary>
    public override string Type
    {
      get
      {
        return "WebRowToggleEventArgsDetail";
      }
    }
    public WebRowToggleEventArgsDetailDescription() : base()
    {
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
    [System.Runtime.CompilerServices.ClientNameAttribute("expanded")]
    public bool Expanded
    {
      get
      {
        return this._expanded;
      }
      set
      {
        this._expanded = value;
        this.MarkDirty("Expanded");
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
