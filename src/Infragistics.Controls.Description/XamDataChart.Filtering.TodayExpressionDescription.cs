/*
 * Describes a "TodayExpression" wrapper expression that adds nothing to its inherited members
 * except the type name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class TodayExpressionDescription 
        : WrapperExpressionDescription
    {
        /// <exclude />
        public override string Type { get { return "TodayExpression"; } }
    
    
        /// <summary>
        /// Static flag set to true, paired with an alias equal to the Type value.
        /// </summary>
        [DontObfuscate]
        private static bool __marshalByValue = true;
    
        [DontObfuscate]
        private static string __marshalByValueAlias = "TodayExpression";
    }
}
