/*
 * Describes a radio group with a single Alignment string; its setter marks "Alignment" dirty, and
 * Type returns "WebRadioGroup".
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebRadioGroupDescription  : Description
    {
        
        private string _alignment;
        
        public virtual string Type
        {
            get { return "WebRadioGroup"; }
        }
        
        [ClientName("alignment")]
        public string Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                _alignment = value;
                MarkDirty("Alignment");
            }
        }
    }
}
