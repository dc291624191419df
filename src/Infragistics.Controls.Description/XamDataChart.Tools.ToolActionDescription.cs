/*
 * Describes a "ToolAction", the base for the checkbox, label, radio, menu and other tool action
 * descriptions. It holds identity and command fields, four paddings, display text and icon names,
 * and two event references. Every setter stores the value and then calls MarkDirty with the
 * property's own name, which is also its key in ToolActionDescriptionMetadata. Subclasses override
 * Type to supply their own registration name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class ToolActionDescription 
        : Description
    {
        /// <summary>
        /// Identity and command fields are plain strings that stay null until assigned.
        /// </summary>
        private string _parentId;
        private string _commandId;
        /// <summary>
        /// There are two argument slots, a string one and an object one; the object slot is typed
        /// "Unknown" in the metadata, so any kind of value is accepted.
        /// </summary>
        private string _commandArgument;
        private object _commandArgumentValue;
        /// <summary>
        /// Paddings are unchecked doubles that start at 0; negative, NaN or infinite values are
        /// stored as they are.
        /// </summary>
        private double _paddingLeft;
        private double _paddingRight;
        private double _paddingBottom;
        private double _paddingTop;
        /// <summary>
        /// Name and Label are separate strings; nothing here keeps them in step or requires either
        /// one to be set.
        /// </summary>
        private string _name;
        private string _label;
        /// <summary>
        /// IconName and IconCollectionName are independent strings, both typed "String" in the
        /// metadata.
        /// </summary>
        private string _iconName;
        private string _iconCollectionName;
        /// <summary>
        /// Backs OnCommandRef, not a property named OnCommand; its metadata entry
        /// "EventRef::onCommand" marks it as an event reference.
        /// </summary>
        private string _onCommand;
        /// <summary>
        /// Backs PerformedRef, which the metadata maps to the "performed" event.
        /// </summary>
        private string _performed;
    
        /// <exclude />
        public virtual string Type { get { return "ToolAction"; } }
    
    
        
    	/// <exclude />
        [DontObfuscate()]
        [ClientName("parentId"), GeneratedCodeAccess()]
        public string ParentId
        {
            get
            {
                // Getters return the stored field directly, with no defaulting or lazy creation.
                return _parentId;
            }

            set
            {

                // Stored without an equality test, so assigning the current value again still
                // calls MarkDirty.
                _parentId = value;
                MarkDirty("ParentId");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("commandId"), GeneratedCodeAccess()]
        public string CommandId
        {
            get
            {
                return _commandId;
            }

            set
            {

                _commandId = value;
                MarkDirty("CommandId");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("commandArgument"), GeneratedCodeAccess()]
        public string CommandArgument
        {
            get
            {
                return _commandArgument;
            }

            set
            {

                _commandArgument = value;
                MarkDirty("CommandArgument");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("commandArgumentValue"), GeneratedCodeAccess()]
        public object CommandArgumentValue
        {
            get
            {
                return _commandArgumentValue;
            }

            set
            {

                // Stored as the same object reference; the setter neither copies nor inspects it.
                _commandArgumentValue = value;
                MarkDirty("CommandArgumentValue");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("paddingLeft"), GeneratedCodeAccess()]
        public double PaddingLeft
        {
            get
            {
                return _paddingLeft;
            }

            set
            {

                _paddingLeft = value;
                MarkDirty("PaddingLeft");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("paddingRight"), GeneratedCodeAccess()]
        public double PaddingRight
        {
            get
            {
                return _paddingRight;
            }

            set
            {

                _paddingRight = value;
                MarkDirty("PaddingRight");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("paddingBottom"), GeneratedCodeAccess()]
        public double PaddingBottom
        {
            get
            {
                return _paddingBottom;
            }

            set
            {

                _paddingBottom = value;
                MarkDirty("PaddingBottom");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("paddingTop"), GeneratedCodeAccess()]
        public double PaddingTop
        {
            get
            {
                return _paddingTop;
            }

            set
            {

                // Each padding setter marks only its own side, so changing all four produces four
                // MarkDirty calls.
                _paddingTop = value;
                MarkDirty("PaddingTop");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("name"), GeneratedCodeAccess()]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {

                _name = value;
                MarkDirty("Name");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("label"), GeneratedCodeAccess()]
        public string Label
        {
            get
            {
                return _label;
            }

            set
            {

                _label = value;
                MarkDirty("Label");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("iconName"), GeneratedCodeAccess()]
        public string IconName
        {
            get
            {
                return _iconName;
            }

            set
            {

                _iconName = value;
                MarkDirty("IconName");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("iconCollectionName"), GeneratedCodeAccess()]
        public string IconCollectionName
        {
            get
            {
                return _iconCollectionName;
            }

            set
            {

                _iconCollectionName = value;
                MarkDirty("IconCollectionName");
            }
        }

    	/// <exclude />
        [NativeProperty()]
        [DontObfuscate()]
        [ClientName("onCommandRef"), GeneratedCodeAccess()]
        public string OnCommandRef
        {
            get
            {
                return _onCommand;
            }

            set
            {

                // The string is stored as is; the metadata ties it to the "onCommand" event, while
                // its client name is "onCommandRef".
                _onCommand = value;
                MarkDirty("OnCommandRef");
            }
        }

    	/// <exclude />
        [NativeProperty()]
        [DontObfuscate()]
        [ClientName("performedRef"), GeneratedCodeAccess()]
        public string PerformedRef
        {
            get
            {
                return _performed;
            }

            set
            {

                // Same pattern as OnCommandRef, tied to the "performed" event.
                _performed = value;
                MarkDirty("PerformedRef");
            }
        }
    }
}
