/*
 * Holds the context passed to a row-selector template, whose single Implicit property carries a
 * WebRowSelectorTemplateDetailsDescription. The setter stores the reference and calls MarkDirty
 * with "Implicit", the key the metadata class maps to WebRowSelectorTemplateDetails.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowSelectorTemplateContextDescription : Description
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowSelectorTemplateContext";
    private WebRowSelectorTemplateDetailsDescription _implicit;
    /// <summary>
    /// Returns the name under which the metadata class registers this type's constructor and table.
    /// </summary>
    public virtual string Type
    {
      get
      {
        return "WebRowSelectorTemplateContext";
      }
    }
    public WebRowSelectorTemplateContextDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("implicit")]
    public WebRowSelectorTemplateDetailsDescription Implicit
    {
      get
      {
        return this._implicit;
      }
      set
      {
        this._implicit = value;
        this.MarkDirty("Implicit");
      }
    }
  }
}
