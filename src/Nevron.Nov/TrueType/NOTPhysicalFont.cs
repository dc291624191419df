/*
 * Reads a font file that holds either one font or a collection, and builds one NOTInstalledFont
 * per offset found. Subclasses supply the stream through OpenStream. Init keeps that stream open
 * for the first installed font, disposing it only if reading fails.
 */
using System;
using System.IO;

using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;

namespace Nevron.Nov.TrueType
{
	public struct NOTFontDescriptor
	{
		public string m_FamilyName;
		public ENFontVariant m_FontVariant;

		public NOTFontDescriptor(string familyName, ENFontVariant fontVariant)
		{
			m_FamilyName = familyName;
			m_FontVariant = fontVariant;
		}
		public override bool Equals(object obj)
		{
			if (!(obj is NOTFontDescriptor))
			{
				return false;
			}

			NOTFontDescriptor value = (NOTFontDescriptor)obj;

			return m_FamilyName == value.m_FamilyName && m_FontVariant == value.m_FontVariant;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}		
	}	
	
	public abstract class NOTPhysicalFont
	{		
		private NOTInstalledFont[] m_InstalledFonts;

		public NOTInstalledFont[] InstalledFonts
		{
			get
			{
				return m_InstalledFonts;
			}
		}
		protected internal void Init()
		{
			Stream stream = OpenStream();
			try
			{
				long[] offsetTable;
				BufferedStreamReader reader = new BufferedStreamReader(stream);
				uint tag = reader.ReadUInt32BE();
				if (tag == 1953784678u)
				{
					// Two 16-bit header fields are read and discarded.
					reader.ReadUInt16BE();
					reader.ReadUInt16BE();
					uint fontCount = reader.ReadUInt32BE();
					if (fontCount <= 0u)
					{
						// With zero fonts declared, Init returns early and InstalledFonts stays
						// null.
						return;
					}
					// the collection header takes 12 bytes, and each offset 4 bytes
					if (fontCount > (stream.Length - 12L) / 4L)
					{
						// Example: a 20-byte file allows at most (20 - 12) / 4 = 2 offsets.
						throw new InvalidDataException("The font collection header declares more fonts than the file contains.");
					}
					offsetTable = new long[(int)fontCount];
					for (int i = 0; i < (long)((ulong)fontCount); i++)
					{
						offsetTable[i] = reader.ReadUInt32BE();
					}
				}
				else
				{
					// Without the collection tag, the file holds a single font starting at offset
					// zero.
					offsetTable = new long[1];
				}
				int count = offsetTable.Length;
				m_InstalledFonts = new NOTInstalledFont[count];
				for (int j = 0; j < count; j++)
				{
					stream.Seek(offsetTable[j], SeekOrigin.Begin);
					m_InstalledFonts[j] = new NOTInstalledFont(this, stream, offsetTable[j]);
				}
				// After success the stream stays open and the first installed font holds it.
				m_InstalledFonts[0].gph = stream;
			}
			catch (Exception ex)
			{
				if (stream != null)
				{
					stream.Dispose();
				}
				throw ex;
			}
		}

		public abstract string URL {
			get;
		}

		internal abstract Stream OpenStream();
	}	
}
