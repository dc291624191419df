/*
 * A column description that can hold child columns. It inherits every WebColumnDescription
 * property and adds Children and a collapsible-indicator template name, and
 * WebColumnLayoutDescription extends it in turn.
 */
using System;

namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebColumnGroupDescription : Infragistics.Controls.Description.WebColumnDescription
    {
        /// <summary>
        /// An array of column descriptions, which can include groups since they derive from
        /// WebColumnDescription; it is null until assigned.
        /// </summary>
        private Infragistics.Controls.Description.WebColumnDescription[] _children;
        private string _collapsibleIndicatorTemplateRef;
 

        public override string Type
        {
            get
            {
                return "WebColumnGroup";
            }
        }

        public WebColumnGroupDescription() : base()
        {
            
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("children")
        ]
        public Infragistics.Controls.Description.WebColumnDescription[] Children
        {
			get
			{
				return this._children;
			}
			// Only replacing the whole array calls MarkDirty; writing an element of the existing
			// array does not reach this setter.
			set
			{
				this._children = value;
				this.MarkDirty("Children");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("collapsibleIndicatorTemplateRef")
        ]
        public string CollapsibleIndicatorTemplateRef
        {
			get
			{
				return this._collapsibleIndicatorTemplateRef;
			}
			set
			{
				this._collapsibleIndicatorTemplateRef = value;
				this.MarkDirty("CollapsibleIndicatorTemplateRef");
			}
        }
    }
}
