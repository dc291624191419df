namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Describes behavior list, across which items are CalTT instructions and we can layout them.
	/// </summary>
	internal class LineEntry
	{
		#region Constructors

		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="mainOffset"></param>
		/// <param name="subOffset"></param>
		/// <param name="command"></param>
		public LineEntry(int mainOffset, int subOffset, string command)
		{
			// The second argument is stored as EndIndex. LineEntryReader passes the entry's first
			// byte there.
			this.StartIndex = mainOffset;
			this.EndIndex = subOffset;
			this.Label = command;
		}

		#endregion

		#region Public Properties

		public int Start
		{
			get
			{
				return StartIndex;
			}
		}

		public int End
		{
			get
			{
				return EndIndex;
			}
		}

		public string Text
		{
			get
			{
				return this.Label;
			}
		}

		public bool Marked
		{
			get
			{
				return this.IsMarked;
			}
			set
			{
				this.IsMarked = value;
			}
		}

		#endregion

		#region Overrides
		/// <summary>
		/// Returns the string view of CaltTInstructionItem behavior.
		/// </summary>
		/// <returns></returns>
		public string ToDisplayString()
		{
			// A two-character mark column, then start and end zero-padded to three digits. For
			// example, marked, 5, 12 and "X" give "B 005 012 X". Values above 999 widen the
			// columns.
			string marked = IsMarked ? "B " : "  ";
			string left = StartIndex.ToString("D3") + " ";
			string right = EndIndex.ToString("D3") + " ";

			return marked + left + right + Label;
		}

		#endregion

		#region Fields

		public int StartIndex;
		public int EndIndex;
		public string Label;
		public bool IsMarked;

		#endregion
	};
}
