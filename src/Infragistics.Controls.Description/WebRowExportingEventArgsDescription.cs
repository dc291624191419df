/*
 * Wraps a row-exporting detail description in the Detail property of an event-args description.
 * The setter keeps the reference it is given and calls MarkDirty with "Detail", the same key the
 * metadata class maps to WebRowExportingEventArgsDetail.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowExportingEventArgsDescription : Description
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowExportingEventArgs";
    private WebRowExportingEventArgsDetailDescription _detail;
    /// <summary>
    /// Returns the name used for both constructor and metadata registration.
    /// </summary>
    public virtual string Type
    {
      get
      {
        return "WebRowExportingEventArgs";
      }
    }
    public WebRowExportingEventArgsDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("detail")]
    public WebRowExportingEventArgsDetailDescription Detail
    {
      get
      {
        return this._detail;
      }
      set
      {
        this._detail = value;
        this.MarkDirty("Detail");
      }
    }
  }
}
