/*
 * Describes a "TomorrowExpression" wrapper expression; it adds no properties, only its type name
 * and a pair of static fields.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class TomorrowExpressionDescription 
        : WrapperExpressionDescription
    {
        /// <exclude />
        public override string Type { get { return "TomorrowExpression"; } }
    
    
        [DontObfuscate]
        private static bool __marshalByValue = true;
    
        /// <summary>
        /// Alias string equals the Type value, "TomorrowExpression".
        /// </summary>
        [DontObfuscate]
        private static string __marshalByValueAlias = "TomorrowExpression";
    }
}
