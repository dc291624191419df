/*
 * Describes one detail of a tool action event: the action involved, its kind as a string, whether
 * it was modified, and a value held in one of several typed slots. Every setter stores the value
 * and calls MarkDirty with the property name, which is also the key
 * ToolActionEventDetailDescriptionMetadata uses.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class ToolActionEventDetailDescription 
        : Description
    {
        /// <summary>
        /// Holds the action description itself, typed as the base ToolAction so that any subclass
        /// can appear.
        /// </summary>
        private ToolActionDescription _action;
        /// <summary>
        /// A plain string; the metadata lists nine allowed names such as "Checkbox" and "Radio",
        /// but the setter does not check the value against them.
        /// </summary>
        private string _actionType;
        private bool _isModified;
        /// <summary>
        /// Separate slots hold bool, double and date values; each keeps its type default until set:
        /// false, 0 and DateTime.MinValue.
        /// </summary>
        private bool _boolValue;
        private double _numberValue;
        private DateTime _dateTimeValue;
        /// <summary>
        /// A string reference, not the value itself; the metadata types it as a DataRef.
        /// </summary>
        private string _untypedValueRef;
    
        /// <exclude />
        public virtual string Type { get { return "ToolActionEventDetail"; } }
    
    
        
    	/// <exclude />
        [DontObfuscate()]
        [ClientName("action"), GeneratedCodeAccess()]
        public ToolActionDescription Action
        {
            get
            {
                return _action;
            }

            set
            {

                _action = value;
                MarkDirty("Action");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("actionType"), GeneratedCodeAccess()]
        public string ActionType
        {
            get
            {
                return _actionType;
            }

            set
            {

                _actionType = value;
                MarkDirty("ActionType");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("isModified"), GeneratedCodeAccess()]
        public bool IsModified
        {
            get
            {
                return _isModified;
            }

            set
            {

                // IsModified is stored independently of the value slots; setting a value does not
                // change it.
                _isModified = value;
                MarkDirty("IsModified");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("boolValue"), GeneratedCodeAccess()]
        public bool BoolValue
        {
            get
            {
                return _boolValue;
            }

            set
            {

                _boolValue = value;
                MarkDirty("BoolValue");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("numberValue"), GeneratedCodeAccess()]
        public double NumberValue
        {
            get
            {
                return _numberValue;
            }

            set
            {

                _numberValue = value;
                MarkDirty("NumberValue");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("dateTimeValue"), GeneratedCodeAccess()]
        public DateTime DateTimeValue
        {
            get
            {
                return _dateTimeValue;
            }

            set
            {

                // DateTime is a value type, so the setter stores a copy; its Kind is kept as
                // passed.
                _dateTimeValue = value;
                MarkDirty("DateTimeValue");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("untypedValueRef"), GeneratedCodeAccess()]
        public string UntypedValueRef
        {
            get
            {
                return _untypedValueRef;
            }

            set
            {

                _untypedValueRef = value;
                MarkDirty("UntypedValueRef");
            }
        }
    }
}
