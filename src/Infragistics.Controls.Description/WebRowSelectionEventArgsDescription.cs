/*
 * Wraps a row-selection detail description in the Detail property of an event-args description.
 * Setting Detail stores the reference and calls MarkDirty with "Detail", which is also the key the
 * metadata class uses for this property.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowSelectionEventArgsDescription : Description
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowSelectionEventArgs";
    private WebRowSelectionEventArgsDetailDescription _detail;
    /// <summary>
    /// Same string the metadata class passes to RegisterDescriptionConstructor and Register.
    /// </summary>
    public virtual string Type
    {
      get
      {
        return "WebRowSelectionEventArgs";
      }
    }
    public WebRowSelectionEventArgsDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("detail")]
    public WebRowSelectionEventArgsDetailDescription Detail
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
