namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Small code tables with no meaning defined here beyond their numeric values.
	/// </summary>
	internal class PhaseCodes
	{
		#region Constants
		public const ushort Phase0 = 0;
		public const ushort Phase1 = 1;
		public const ushort Phase2 = 2;
		public const ushort Phase3 = 3;
		public const ushort Phase4 = 4;
		#endregion
	}

	/// <summary>
	/// Language IDs as 16-bit values. Regional variants of one language share the low bits and
	/// differ by multiples of 1024, e.g. EnglishUS 1033 and EnglishUK 2057.
	/// </summary>
	internal class CultureIds
	{
		#region Language ID Constants
		/// <summary>
		/// Albanian language ID constant
		/// </summary>
		public const ushort Albanian = 1052;

		/// <summary>
		/// Basque language ID constant
		/// </summary>
		public const ushort Basque = 1069;

		/// <summary>
		/// Belarusian language ID constant
		/// </summary>
		public const ushort Belarusian = 1059;

		/// <summary>
		/// Bulgarian language ID constant
		/// </summary>
		public const ushort Bulgarian = 1026;

		/// <summary>
		/// Catalan language ID constant
		/// </summary>
		public const ushort Catalan = 1027;

		/// <summary>
		/// Swahili language ID constant
		/// </summary>
		public const ushort Swahili = 65;

		/// <summary>
		/// Czech language ID constant
		/// </summary>
		public const ushort Czech = 1029;

		/// <summary>
		/// Danish language ID constant
		/// </summary>
		public const ushort Danish = 1030;

		/// <summary>
		/// Dutch language ID constant
		/// </summary>
		public const ushort Dutch = 1043;

		/// <summary>
		/// Dutch-Belgium language ID constant
		/// </summary>
		public const ushort DutchBelgian = 2067;

		/// <summary>
		/// English language ID constant
		/// </summary>
		public const ushort EnglishUS = 1033;

		/// <summary>
		/// English United Kingdom language ID constant
		/// </summary>
		public const ushort EnglishUK = 2057;

		/// <summary>
		/// English Australia language ID constant
		/// </summary>
		public const ushort EnglishAustralian = 3081;

		/// <summary>
		/// English Canadian language ID constant
		/// </summary>
		public const ushort EnglishCanadian = 4105;

		/// <summary>
		/// English New Zeland language ID constant
		/// </summary>
		public const ushort EnglishNewZealand = 5129;

		/// <summary>
		/// English Ireland language ID constant
		/// </summary>
		public const ushort EnglishIreland = 6153;

		/// <summary>
		/// Estonian language ID constant
		/// </summary>
		public const ushort Estonian = 1061;

		/// <summary>
		/// Finnish language ID constant
		/// </summary>
		public const ushort Finnish = 1035;

		/// <summary>
		/// French language ID constant
		/// </summary>
		public const ushort French = 1036;

		/// <summary>
		/// French Belgium language ID constant
		/// </summary>
		public const ushort FrenchBelgian = 2060;

		/// <summary>
		/// French Canadian language ID constant
		/// </summary>
		public const ushort FrenchCanadian = 3084;

		/// <summary>
		/// French Swiss language ID constant
		/// </summary>
		public const ushort FrenchSwiss = 4108;

		/// <summary>
		/// French Luxembourg language ID constant
		/// </summary>
		public const ushort FrenchLuxembourg = 5132;

		/// <summary>
		/// German language ID constant
		/// </summary>
		public const ushort German = 1031;

		/// <summary>
		/// German Swiss language ID constant
		/// </summary>
		public const ushort GermanSwiss = 2055;

		/// <summary>
		/// German Austrian language ID constant
		/// </summary>
		public const ushort GermanAustrian = 3079;

		/// <summary>
		/// German Luxembourg language ID constant
		/// </summary>
		public const ushort GermanLuxembourg = 4103;

		/// <summary>
		/// German Liechtenstein language ID constant
		/// </summary>
		public const ushort GermanLiechtenstein = 5127;

		/// <summary>
		/// Greek language ID constant
		/// </summary>
		public const ushort Greek = 1032;

		/// <summary>
		/// Hungarian language ID constant
		/// </summary>
		public const ushort Hungarian = 1038;

		/// <summary>
		/// Icelandic language ID constant
		/// </summary>
		public const ushort Icelandic = 1039;

		/// <summary>
		/// Italian language ID constant
		/// </summary>
		public const ushort Italian = 1040;

		/// <summary>
		/// Italian Swiss language ID constant
		/// </summary>
		public const ushort ItalianSwiss = 2064;

		/// <summary>
		/// Latvian language ID constant
		/// </summary>
		public const ushort Latvian = 1062;

		/// <summary>
		/// Lithuanian language ID constant
		/// </summary>
		public const ushort Lithuanian = 1063;

		/// <summary>
		/// Norwegian Bokmal language ID constant
		/// </summary>
		public const ushort NorwegianBokmal = 1044;

		/// <summary>
		/// Norwegian Nynorsk language ID constant
		/// </summary>
		public const ushort NorwegianNynorsk = 2068;

		/// <summary>
		/// Polish language ID constant
		/// </summary>
		public const ushort Polish = 1045;

		/// <summary>
		/// Portuguese Brazil language ID constant
		/// </summary>
		public const ushort PortugueseBrazilian = 1046;

		/// <summary>
		/// Portuguese language ID constant
		/// </summary>
		public const ushort Portuguese = 2070;

		/// <summary>
		/// Romanian language ID constant
		/// </summary>
		public const ushort Romanian = 1048;

		/// <summary>
		/// Russian language ID constant
		/// </summary>
		public const ushort Russian = 1049;

		/// <summary>
		/// Slovakian language ID constant
		/// </summary>
		public const ushort Slovak = 1051;

		/// <summary>
		/// Slovenian language ID constant
		/// </summary>
		public const ushort Slovenian = 1060;

		/// <summary>
		/// Spanish language ID constant
		/// </summary>
		public const ushort Spanish = 1034;

		/// <summary>
		/// Spanish Mexican language ID constant
		/// </summary>
		public const ushort SpanishMexican = 2058;

		/// <summary>
		/// Spanish Modern Sort language ID constant
		/// </summary>
		public const ushort SpanishModern = 3082;

		/// <summary>
		/// Swedish language ID constant
		/// </summary>
		public const ushort Swedish = 1053;

		/// <summary>
		/// Turkish language ID constant
		/// </summary>
		public const ushort Turkish = 1055;

		/// <summary>
		/// Ukrainian language ID constant
		/// </summary>
		public const ushort Ukrainian = 1058;
		#endregion
	}

	/// <summary>
	/// Consecutive option codes from 0 to 20, matching their names.
	/// </summary>
	internal class OptionCodes
	{
		#region Constants
		public const ushort Option0 = 0;
		public const ushort Option1 = 1;
		public const ushort Option2 = 2;
		public const ushort Option3 = 3;
		public const ushort Option4 = 4;
		public const ushort Option5 = 5;
		public const ushort Option6 = 6;
		public const ushort Option7 = 7;
		public const ushort Option8 = 8;
		public const ushort Option9 = 9;
		public const ushort Option10 = 10;
		public const ushort Option11 = 11;
		public const ushort Option12 = 12;
		public const ushort Option13 = 13;
		public const ushort Option14 = 14;
		public const ushort Option15 = 15;
		public const ushort Option16 = 16;
		public const ushort Option17 = 17;
		public const ushort Option18 = 18;
		public const ushort Option19 = 19;
		public const ushort Option20 = 20;
		#endregion
	}

	/// <summary>
	/// Consecutive state codes from 0 to 4, matching their names.
	/// </summary>
	internal class StateCodes
	{
		#region Constants
		public const ushort State0 = 0;
		public const ushort State1 = 1;
		public const ushort State2 = 2;
		public const ushort State3 = 3;
		public const ushort State4 = 4;
		#endregion
	}
}
