/*
 * Describes a named group of fields with a minimum size, in the same shape as a message layout.
 */
namespace SelveRel.Net.Core
{
    public class GroupInfo
    {
        public string Name;
        public int MinSize;
        public FieldInfo[] Fields;

        public GroupInfo() { }

        public GroupInfo(string name, int size, FieldInfo[] fields)
        {
            Name = name;
            MinSize = size;
            Fields = fields;
        }
    }
}
