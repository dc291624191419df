/*
 * Describes the ISO-8859-1 single-byte encoding as one shared instance, giving its name and code
 * page and the other names it answers to.
 */
using System;

namespace Nevron.Nov.Internal
{
    // csISOLatin1
	internal class Latin1Encoding : SingleByteEncoding
	{
		#region Constructor
		/// <summary>
		/// Private, so the static Instance is the only object created.
		/// </summary>
		private Latin1Encoding()
		{
			m_Aliases.Add("iso8859-1");
			m_Aliases.Add("iso_8859-1:1987");
			m_Aliases.Add("iso_8859-1");
			m_Aliases.Add("iso-ir-100");
			m_Aliases.Add("latin1");
			m_Aliases.Add("latin-1");
			m_Aliases.Add("l1");
			m_Aliases.Add("ibm819");
			m_Aliases.Add("cp819");
			m_Aliases.Add("csISOLatin1");
		}
		#endregion
		#region Properties
		public override String Name
		{
			get{ return "iso-8859-1"; }
		}
		public override int CodePage
		{
			get{ return 28591; }
		}
		#endregion
		public static readonly Latin1Encoding Instance = new Latin1Encoding( );
	};
};
