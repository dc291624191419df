/*
 * Describes performed tool action arguments: one detail, an array of details, and an IsAggregate
 * flag. Nothing here ties the flag to which of the two detail properties is set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class ToolActionPerformedEventArgsDescription 
        : Description
    {
        private bool _isAggregate;
        private ToolActionEventDetailDescription _detail;
        /// <summary>
        /// The array is kept by reference; the setter neither copies it nor checks it for null or
        /// empty.
        /// </summary>
        private ToolActionEventDetailDescription[] _detailCollection;
    
        /// <exclude />
        public virtual string Type { get { return "ToolActionPerformedEventArgs"; } }
    
    
        
    	/// <exclude />
        [DontObfuscate()]
        [ClientName("isAggregate"), GeneratedCodeAccess()]
        public bool IsAggregate
        {
            get
            {
                return _isAggregate;
            }

            set
            {

                // Setting IsAggregate does not clear or fill Detail or DetailCollection; all three
                // are independent.
                _isAggregate = value;
                MarkDirty("IsAggregate");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("detail"), GeneratedCodeAccess()]
        public ToolActionEventDetailDescription Detail
        {
            get
            {
                return _detail;
            }

            set
            {

                // Detail and DetailCollection can both be set at once; no rule here prevents it.
                _detail = value;
                MarkDirty("Detail");
            }
        }

    	/// <exclude />
        [DontObfuscate()]
        [ClientName("detailCollection"), GeneratedCodeAccess()]
        public ToolActionEventDetailDescription[] DetailCollection
        {
            get
            {
                return _detailCollection;
            }

            set
            {

                _detailCollection = value;
                MarkDirty("DetailCollection");
            }
        }
    }
}
