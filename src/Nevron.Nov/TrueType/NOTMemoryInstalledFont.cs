using System;
using System.IO;

namespace Nevron.Nov.TrueType
{
	/// <summary>
	/// This physical font is held in memory, and every instance reports the same URL, so lookup by
	/// url matches the first one.
	/// </summary>
	public class NOTMemoryInstalledFont : NOTPhysicalFont
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the NOTMemoryInstalledFont class.
		/// </summary>
		/// <param name="bytes"></param>
		public NOTMemoryInstalledFont(byte[] bytes)
		{
			m_Bytes = bytes;
			this.Init();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the url from which the font was loaded.
		/// </summary>
		public override string URL
		{
			get
			{
				return "Memory";
			}
		}

		#endregion

		#region Internal Methods

		internal override Stream OpenStream()
		{
			// Each call wraps the same byte array in a new stream, so changes to that array show
			// in later reads.
			return new MemoryStream(m_Bytes);
		}

		#endregion

		#region Fields

		byte[] m_Bytes;

		#endregion
	}
}
