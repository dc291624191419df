/*
 * Extension helpers for enums: reading a declared attribute and testing flag bits.
 */
using System;
using System.Globalization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public static class EnumHelper
    {
        public static T GetAttributeOfType<T>(this Enum enumVal) where T : Attribute
        {
            try
            {
                // A combined or undefined value's ToString names no member, so indexing the empty
                // result throws and the catch returns null.
                var memInfo = enumVal.GetType().GetMember(enumVal.ToString());
                var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
                return attributes.Length > 0 ? (T)attributes[0] : null;
            }
            catch
            {
                return null;
            }
        }

        public static bool HasFlagSet<T>(this T enumVal, T flag) where T : struct, IConvertible
        {
            var temp = enumVal.ToInt64(CultureInfo.InvariantCulture);
            var temp2 = flag.ToInt64(CultureInfo.InvariantCulture);
            // True only when every flag bit is set, as with 5 and flag 4. A zero flag always
            // yields true.
            return (temp & temp2) == temp2;
        }
    }
}
