namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Dissects CalTT instruction data into CaltTInstrucionItemList.
	/// </summary>
	internal class LineEntryReader : ScriptBase
	{
		#region Public Methods
		/// <summary>
		/// Creates a list of CaltTInstructionItems from the given data.
		/// </summary>
		/// <param name="rasterizer"></param>
		/// <param name="instructionData"></param>
		public Nevron.Nov.DataStructures.NList<LineEntry> Parse(
			TextLayoutState rasterizer,
			byte[] instructionData)
		{
			// Null or empty input gives null rather than an empty list.
			if (instructionData == null || instructionData.Length == 0)
			{
				return null;
			}

			// A new list on every call, so earlier results are never appended to.
			this.entries = new Nevron.Nov.DataStructures.NList<LineEntry>();

			int next = 0;
			do
			{
				// The first byte of each entry is recorded as its end value.
				int length = instructionData[next];

				AdvanceAndAppend(
					next,
					length,
					ScriptBase.fki(instructionData, next));

				// The loop always runs at least once. A result of -1 ends it after the last entry.
				next = ScriptBase.iki(next, instructionData);
			} while (next != -1); // last one

			return this.entries;
		}

		#endregion

		#region Privarte Methods

		private void AdvanceAndAppend(
			int mainOffset,
			int subOffset,
			string command)
		{
			this.entries.Add(new LineEntry(mainOffset, subOffset, command));
		}

		#endregion

		#region Instructions

		private Nevron.Nov.DataStructures.NList<LineEntry> entries;

		#endregion
	};
}
