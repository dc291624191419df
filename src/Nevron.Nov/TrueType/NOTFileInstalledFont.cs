using System.IO;

namespace Nevron.Nov.TrueType
{
	/// <summary>
	/// This physical font is read from a file on disk each time its stream is opened.
	/// </summary>
	public class NOTFileInstalledFont : NOTPhysicalFont
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the NOTFileInstalledFont class.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="streamFactory"></param>
		public NOTFileInstalledFont(string fileName, FunctionResult<Stream, string> streamFactory)
		{
			m_FileName = fileName;
			m_StreamFactory = streamFactory;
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
				return m_FileName;
			}
		}

		#endregion

		#region Internal Methods

		internal override Stream OpenStream()
		{
			// Each call opens a new read-only stream that the caller must dispose; the stored
			// factory is not used here.
			return new FileStream(m_FileName, FileMode.Open, FileAccess.Read);
		}

		#endregion

		#region Fields

		private string m_FileName;
		private FunctionResult<Stream, string> m_StreamFactory;

		#endregion
	}
}
