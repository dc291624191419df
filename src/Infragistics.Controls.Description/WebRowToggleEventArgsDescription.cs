/*
 * Wraps a row-toggle detail description in the Detail property of an event-args description. Its
 * setter stores the given reference and calls MarkDirty with "Detail", the key the metadata class
 * maps to WebRowToggleEventArgsDetail.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowToggleEventArgsDescription : Description
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowToggleEventArgs";
    private WebRowToggleEventArgsDetailDescription _detail;
    /// <summary>
    /// Must match the registration name used in the metadata class.
    /// </summary>
    public virtual string Type
    {
      get
      {
        return "WebRowToggleEventArgs";
      }
    }
    public WebRowToggleEventArgsDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("detail")]
    public WebRowToggleEventArgsDetailDescription Detail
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
