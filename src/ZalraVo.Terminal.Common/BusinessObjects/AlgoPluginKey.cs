using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Unique key of a plugin: its package and its descriptor. Keys with the same ids are equal,
    /// so a key can index a dictionary.
    /// </summary>
    public class AlgoPluginKey : IEquatable<AlgoPluginKey>
    {
        public string PackageId { get; set; }

        public string DescriptorId { get; set; }


        public AlgoPluginKey Clone() => new AlgoPluginKey { PackageId = PackageId, DescriptorId = DescriptorId };

        public override bool Equals(object obj) => Equals(obj as AlgoPluginKey);

        public bool Equals(AlgoPluginKey other)
        {
            if (other == null)
                return false;

            return PackageId == other.PackageId && DescriptorId == other.DescriptorId;
        }

        public override int GetHashCode() => HashCode.Combine(PackageId, DescriptorId);
    }
}
