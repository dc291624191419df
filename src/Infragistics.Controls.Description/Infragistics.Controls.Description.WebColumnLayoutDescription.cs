/*
 * A column group description with one extra string property, ChildrenVisibleIndexesRef. It
 * inherits Children and all column settings, and Type reports "WebColumnLayout".
 */
using System;

namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebColumnLayoutDescription : Infragistics.Controls.Description.WebColumnGroupDescription
    {
        private string _childrenVisibleIndexesRef;
 

        public override string Type
        {
            get
            {
                return "WebColumnLayout";
            }
        }

        public WebColumnLayoutDescription() : base()
        {
            
        }

        /// <summary>
        /// Like the other Ref properties, a plain string stored as given, with MarkDirty called
        /// under its property name.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("childrenVisibleIndexesRef")
        ]
        public string ChildrenVisibleIndexesRef
        {
			get
			{
				return this._childrenVisibleIndexesRef;
			}
			set
			{
				this._childrenVisibleIndexesRef = value;
				this.MarkDirty("ChildrenVisibleIndexesRef");
			}
        }
    }
}
