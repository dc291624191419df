/*
 * Builds a reflection snapshot of an enum type: its name, a fixed MinSize of 4, and one name/value
 * pair per member.
 */
using System;
using System.Linq;

namespace SelveRel.Net.Core
{
    public class EnumMemberInfo
    {
        public string Name;
        public int Value;
    }

    public class EnumInfo
    {
        public string Name;
        public int MinSize;
        public EnumMemberInfo[] Members;

        public static EnumInfo Create(Type enumType)
        {
            // Only types whose direct base type is System.Enum pass; any other type throws.
            if (enumType.BaseType != typeof(Enum))
            {
                throw new Exception("T must be Enum");
            }

            var names = Enum.GetNames(enumType);
            // GetNames and GetValues return members in the same order, so index i pairs each name
            // with its own value.
            var values = Enum.GetValues(enumType).Cast<int>().ToArray();

            var info = new EnumInfo();
            info.Name = enumType.Name;
            info.MinSize = 4;
            info.Members = new EnumMemberInfo[names.Length];

            for (var i = 0; i < names.Length; i++)
            {
                info.Members[i] = new EnumMemberInfo {Name = names[i], Value = values[i]};
            }

            return info;
        }
    }
}
