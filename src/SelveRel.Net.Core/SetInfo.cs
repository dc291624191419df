/*
 * Describes a named set type and its members, each a name with an integer value.
 */
namespace SelveRel.Net.Core
{
    public class SetMemberInfo
    {
        public string Name;
        public int Value;
    }

    public class SetInfo
    {
        public string Name;
        public int MinSize;
        public SetMemberInfo[] Members;
    }
}
