/*
 * Gives mapping keys value equality, so two keys built separately from the same reductions compare
 * and hash as the same key. That lets AlgoMappingCollectionInfo find a mapping with Equals and
 * lets configs keep their own copies through Clone.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Names a mapping by its primary reduction and, for two-step mappings, a secondary one.
    /// </summary>
    public class AlgoMappingKey : IEquatable<AlgoMappingKey>
    {
        public AlgoReductionKey PrimaryReduction { get; }

        public AlgoReductionKey SecondaryReduction { get; }


        public AlgoMappingKey(AlgoReductionKey primaryReduction, AlgoReductionKey secondaryReduction)
        {
            PrimaryReduction = primaryReduction;
            SecondaryReduction = secondaryReduction;
        }


        /// <summary>
        /// Each reduction is copied through its own Clone; the ?. keeps a null reduction null, as
        /// for a one-step mapping.
        /// </summary>
        public AlgoMappingKey Clone() => new AlgoMappingKey(PrimaryReduction?.Clone(), SecondaryReduction?.Clone());

        public override bool Equals(object obj) => Equals(obj as AlgoMappingKey);

        public bool Equals(AlgoMappingKey other)
        {
            if (other == null)
                return false;

            // The static object.Equals counts two null reductions as equal and otherwise calls the
            // reduction's own Equals, so keys without a secondary reduction still match.
            return Equals(PrimaryReduction, other.PrimaryReduction) && Equals(SecondaryReduction, other.SecondaryReduction);
        }

        /// <summary>
        /// Hashes the same two parts that Equals compares, so equal keys hash alike;
        /// HashCode.Combine takes null parts.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(PrimaryReduction, SecondaryReduction);
    }
}
