/*
 * Defines the one shared us-ascii encoding object. Its byte handling comes from
 * SingleByteEncoding, and this class adds only a fixed name, a code page number and a list of
 * alias names.
 */
using System;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	#region AsciiEncoding

	internal class AsciiEncoding : SingleByteEncoding
	{
		#region Constructors

		/// <summary>
		/// The constructor is private, so the static Instance is the only object of this class, and
		/// the aliases are added once, when Instance is created.
		/// </summary>
		private AsciiEncoding()
		{
			m_Aliases.Add("ANSI_X3.4-1968");
			m_Aliases.Add("iso-ir-6");
			m_Aliases.Add("iso-ir-6us");
			m_Aliases.Add("ANSI_X3.4-1986");
			m_Aliases.Add("ISO_646.irv:1991");
			m_Aliases.Add("ASCII");
			m_Aliases.Add("ISO646-US");
			m_Aliases.Add("us");
			m_Aliases.Add("IBM367");
			m_Aliases.Add("cp367");
			m_Aliases.Add("csASCII");
		}

		#endregion

		#region Overrides

		public override String Name
		{
			get
			{
				return "us-ascii";
			}
		}

		public override int CodePage
		{
			get
			{
				return 20127;
			}
		}

		#endregion

		#region Public Constants

		public static readonly AsciiEncoding Instance = new AsciiEncoding();

		#endregion
	}
	#endregion
}
