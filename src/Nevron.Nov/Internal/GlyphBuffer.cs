/*
 * Collects the characters of one syllable into role slots (pre-base, reph, base, below, above,
 * post, plus upper, lower, trailing and secondary marks), then appends them to the inherited
 * Chars, Clusters and Flags arrays. TryAddCharacter, RecordUpperMark and RecordTrailingMark fill
 * the slots. The Emit methods write filled slots in whatever order the caller calls them, so the
 * caller decides the glyph order. Reset empties the slots between syllables. FlushStartCluster
 * reports the base position recorded by EmitBase to the glyph run.
 */
using System;
using Nevron.Nov.TrueType;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{    
    internal class GlyphBuffer : GlyphBuffer2
	{
		/// <summary>
		/// Incremented by each Reset; AddGlyph stores its lowest bit in flag bit 0, so consecutive
		/// syllables alternate between 0 and 1.
		/// </summary>
		private int syllableIndex;
		private char baseChar;
		private int baseCluster;
		private char belowChar;
		private int belowCluster;
		private char aboveChar;
		private int aboveCluster;
		private char postChar;
		private int postCluster;
		private char preBaseChar;
		private int preBaseCluster;
		private char rephChar;
		private int rephCluster;
		/// <summary>
		/// Holds the flags of the latest TryAddCharacter call; every glyph written by EmitReph
		/// through EmitPreBase uses them, not the flags each character arrived with.
		/// </summary>
		private BitFlags characterFlags;
		/// <summary>
		/// Output index of the base glyph, or -1 until EmitBase writes one; FlushStartCluster
		/// records no span while it is negative.
		/// </summary>
		private int basePosition;
		private bool recordSpans;
		private int spanStart;
		private NGlyphRun glyphRun;
		private char upperMarkChar;
		private char lowerMarkChar;
		/// <summary>
		/// The upper and lower mark slots share these, so both are emitted with the cluster and
		/// flags of the last RecordUpperMark call.
		/// </summary>
		private int markCluster;
		private BitFlags markFlags;
		private char trailingMarkChar;
		private char secondaryMarkChar;
		private int trailingCluster;
		private BitFlags trailingFlags;

		public GlyphBuffer(int capacity, bool recordSpans, NGlyphRun glyphRun, int spanStart)
			: base(capacity)
		{
            // AddGlyph writes without a bounds check, so adding more than capacity glyphs throws
            // IndexOutOfRangeException.
            Chars = new char[capacity];
            Clusters = new int[capacity];
            Flags = new uint[capacity];
			this.recordSpans = recordSpans;
			this.spanStart = spanStart;
			this.glyphRun = glyphRun;
			basePosition = -1;
		}

		/// <summary>
		/// A slot counts as empty when its char is zero, so clearing the chars is enough; the
		/// cluster fields keep old values, but those are never emitted.
		/// </summary>
		public void Reset()
		{
			syllableIndex++;

            rephChar = baseChar = belowChar = aboveChar = postChar = preBaseChar = (char)0;
			basePosition = -1;
            upperMarkChar = lowerMarkChar = (char)0;
			trailingMarkChar = secondaryMarkChar = (char)0;
		}

		public void AddGlyph(char character, int cluster, BitFlags flags)
		{
            Chars[Filled] = character;
            Clusters[Filled] = cluster;
            // Example: after three Resets, syllableIndex is 3, so flags 0x10 are stored as 0x10 |
            // 1 | 2 = 0x13; bit 1 is always set.
            Flags[Filled] = ((uint)flags | ((uint)syllableIndex & 1u) | 2u);
			Filled++;
		}

		/// <summary>
		/// Returns true only when ldf accepts the character's type. If ndf also holds, the parts
		/// from scf are each classified and slotted on their own, all with the same cluster.
		/// Otherwise the character itself fills one slot. characterFlags is updated even when false
		/// is returned.
		/// </summary>
		public bool TryAddCharacter(ClusterSet classifier, char character, int cluster, BitFlags flags, bool extraFlag)
		{
			ShapingFlags type = (ShapingFlags)classifier.lcf(character);
			characterFlags = flags;
			if (extraFlag)
			{
                characterFlags |= BitFlags.Value16;
			}

			if (ClusterSet.ldf((uint)type))
            {
                if (ClusterSet.ndf((uint)type))
                {
                    char[] parts = classifier.scf((uint)type);
                    foreach(char part in parts)                    
                    {
                        ShapingFlags partType = (ShapingFlags)classifier.lcf(part);
                        this.AssignSlot(part, cluster, partType);
                    }
                }
                else
                {
                    this.AssignSlot(character, cluster, type);
                }
                return true;
            }
			return false;
        }

		/// <summary>
		/// Keeps only types accepted by ucf: a zero position (type &amp; wbf) fills the lower slot,
		/// position ybf fills the upper slot, and any other position is dropped after cluster and
		/// flags are stored.
		/// </summary>
		public void RecordUpperMark(ClusterSet classifier, char character, int cluster, BitFlags flags)
		{
			ShapingFlags type = (ShapingFlags)classifier.lcf(character);
			markCluster = cluster;
			markFlags = flags;
            if (ClusterSet.ucf((uint)type))
            {
                ShapingFlags position = type & ShapingFlags.wbf;
                if (position != 0)
                {
                    if (position == ShapingFlags.ybf)
                    {
                        upperMarkChar = character;
                    }
                    return;
                }
                this.lowerMarkChar = character;
            }
		}

		/// <summary>
		/// For types accepted by wcf, position ybf fills the trailing slot and xbf the secondary
		/// slot; both slots share trailingCluster and trailingFlags.
		/// </summary>
		public void RecordTrailingMark(ClusterSet classifier, char character, int cluster, BitFlags flags)
		{
			ShapingFlags type = (ShapingFlags)classifier.lcf(character);
			trailingCluster = cluster;
			trailingFlags = flags;
            if (ClusterSet.wcf((uint)type))
            {
                switch (type & ShapingFlags.wbf)
                {
                    case ShapingFlags.ybf:                        
                        this.trailingMarkChar = character;
                        return;

                    case ShapingFlags.xbf:
                        this.secondaryMarkChar = character;
                        break;
                }
            }
		}

		public void FlushStartCluster()
		{
			// The span runs from spanStart to the current Filled count and carries the base index;
			// it is skipped when recording is off or no base was emitted since the last Reset.
			if (this.recordSpans && this.basePosition >= 0)
			{
				this.glyphRun.AddSpan(this.spanStart, this.Filled, this.basePosition);
			}
		}

		public void EmitReph()
		{
			if (this.rephChar != '\0')
			{
				this.AddGlyph(this.rephChar, this.rephCluster, this.characterFlags);
			}
		}

		public void EmitBase()
		{
			if (this.baseChar != '\0')
			{
				// Read before AddGlyph advances Filled, so it is the index the base actually lands
				// at.
				this.basePosition = this.Filled;
				this.AddGlyph(this.baseChar, this.baseCluster, this.characterFlags);
			}
		}

		public void EmitBelow()
		{
			if (this.belowChar != '\0')
			{
				this.AddGlyph(this.belowChar, this.belowCluster, this.characterFlags);
			}
		}

		public void EmitAbove()
		{
			if (this.aboveChar != '\0')
			{
				this.AddGlyph(this.aboveChar, this.aboveCluster, this.characterFlags);
			}
		}

		public void EmitPost()
		{
			if (this.postChar != '\0')
			{
				this.AddGlyph(this.postChar, this.postCluster, this.characterFlags);			}
		}

		public void EmitPreBase()
		{
			if (this.preBaseChar != '\0')
			{
				this.AddGlyph(this.preBaseChar, this.preBaseCluster, this.characterFlags);
			}
		}

		public void EmitUpper()
		{
			if (this.upperMarkChar != '\0')
			{
				this.AddGlyph(this.upperMarkChar, this.markCluster, this.markFlags);
			}
		}

		public void EmitLower()
		{
			if (this.lowerMarkChar != '\0')
			{
				this.AddGlyph(this.lowerMarkChar, this.markCluster, this.markFlags);
			}
		}

		public void EmitMark()
		{
			if (this.trailingMarkChar != '\0')
			{
				this.AddGlyph(this.trailingMarkChar, this.trailingCluster, this.trailingFlags);
			}
		}

		public void EmitSecondary()
		{
			if (this.secondaryMarkChar != '\0')
			{
				this.AddGlyph(this.secondaryMarkChar, this.trailingCluster, this.trailingFlags);
			}
		}

		/// <summary>
		/// Pre-base (pdf) takes priority over reph (hdf), which takes priority over position; a
		/// position equal to all of wbf means base. A later character for the same slot overwrites
		/// the earlier one, and unmatched positions are ignored.
		/// </summary>
		private void AssignSlot(char character, int cluster, ShapingFlags type)
		{			
            if (ClusterSet.pdf((uint)type))
            {
    			this.preBaseChar = character;
    			this.preBaseCluster = cluster;
    			return;
            }

			if (ClusterSet.hdf((uint)type))
			{
				this.rephChar = character;
				this.rephCluster = cluster;
				return;
			}

			switch (type & ShapingFlags.wbf)
			{
				case ShapingFlags.xaf:
					this.postChar = character;
					this.postCluster = cluster;
					return;
				case ShapingFlags.ybf:
					this.aboveChar = character;
					this.aboveCluster = cluster;
					return;
				case ShapingFlags.xbf:
					this.belowChar = character;
					this.belowCluster = cluster;
					return;
				case ShapingFlags.wbf:
					this.baseChar = character;
					this.baseCluster = cluster;
					return;
				default:
					return;
			}
		}
	}
}
