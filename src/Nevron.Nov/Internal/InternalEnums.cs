/*
 * Internal enumerations with explicit values: task and connection states, decimal digits whose
 * values equal the digit, numbered slot, stage and index kinds, and two flag sets.
 */
namespace Nevron.Nov.Internal
{
	/// <summary>
	/// The state of a task.
	/// </summary>
	internal enum TaskState
	{
		Pending = 0,
		Running = 1,
		Finished = 2,
	}

	/// <summary>
	/// A decimal digit.
	/// </summary>
	internal enum Digit
	{
		Zero = 0,
		One = 1,
		Two = 2,
		Three = 3,
		Four = 4,
		Five = 5,
		Six = 6,
		Seven = 7,
		Eight = 8,
		Nine = 9,
	}

	/// <summary>
	/// The state of a connection.
	/// </summary>
	internal enum ConnectionState
	{
		Created = 0,
		Opened = 1,
		Loading = 2,
		Loaded = 3,
		Closing = 4,
		Closed = 5,
	}

	/// <summary>
	/// Backed by uint, so values are unsigned.
	/// </summary>
	internal enum SlotKind : uint
	{
		Slot0 = 0u,
		Slot1 = 1u,
		Slot2 = 2u,
		Slot3 = 3u,
		Slot4 = 4u,
		Slot5 = 5u,
		Slot6 = 6u,
		Slot7 = 7u,
		Slot8 = 8u,
		Slot9 = 9u,
		Slot10 = 10u,
		Slot11 = 11u,
		Slot12 = 12u,
		Slot13 = 13u,
		Slot14 = 14u,
		Slot15 = 15u,
		Slot16 = 16u,
		Slot17 = 17u,
	}

	internal enum ProcessingStage
	{
		Stage0 = 0,
		Stage1 = 1,
		Stage2 = 2,
		Stage3 = 3,
		Stage4 = 4,
		Stage5 = 5,
		Stage6 = 6,
		Stage7 = 7,
		Stage8 = 8,
		Stage9 = 9,
		Stage10 = 10,
		Stage11 = 11,
		Stage12 = 12,
		Stage13 = 13,
		Stage14 = 14,
		Stage15 = 15,
		Stage16 = 16,
	}

	/// <summary>
	/// The single-bit members are powers of two; OptionAlias shares the value of Option524288, so
	/// turning that value into text can give either name, and the combo members are written as
	/// literals rather than built from other members.
	/// </summary>
	internal enum OptionFlags
	{
		Option1 = 1,
		Option2 = 2,
		Option4 = 4,
		Option8 = 8,
		Option16 = 16,
		Option32 = 32,
		Option64 = 64,
		Option128 = 128,
		Option256 = 256,
		Option512 = 512,
		Option1024 = 1024,
		Option2048 = 2048,
		Option4096 = 4096,
		Option8192 = 8192,
		Option16384 = 16384,
		Option32768 = 32768,
		Option65536 = 65536,
		Option131072 = 131072,
		Option262144 = 262144,
		Option524288 = 524288,
		OptionAlias = 524288,
		OptionCombo10880 = 10880,
		OptionCombo524323 = 524323,
		OptionCombo28 = 28,
		OptionCombo32784 = 32784,
		OptionCombo294848 = 294848,
		OptionCombo327632 = 327632,
		OptionCombo28685 = 28685,
	}

	/// <summary>
	/// Backed by uint so the top bit, 2147483648, fits; each member is one of the three highest
	/// bits.
	/// </summary>
	internal enum HighBitFlags : uint
	{
		Bit31 = 2147483648u,
		Bit30 = 1073741824u,
		Bit29 = 536870912u,
	}

	internal enum IndexKind : uint
	{
		Index0 = 0u,
		Index1 = 1u,
		Index2 = 2u,
		Index3 = 3u,
		Index4 = 4u,
		Index5 = 5u,
		Index6 = 6u,
		Index7 = 7u,
		Index8 = 8u,
		Index9 = 9u,
		Index10 = 10u,
		Index11 = 11u,
		Index12 = 12u,
	}
}
