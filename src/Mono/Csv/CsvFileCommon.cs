namespace Mono.Csv
{
	/// <summary>
	/// The class operates CSV files holding common data and methods.
	/// </summary>
	public abstract class CsvFileCommon
	{
		/// <summary>
		/// Indexes into SpecialChars. Setting Delimiter or Quote overwrites that slot in this
		/// instance's array.
		/// </summary>
		private const int DelimiterIndex = 0;
		private const int QuoteIndex = 1;

		/// <summary>
		/// Delimiter, value separator character.
		/// </summary>
		public char Delimiter
		{
			get {
				return SpecialChars[DelimiterIndex];
			}
			set {
				SpecialChars[DelimiterIndex] = value;
			}
		}

		/// <summary>
		/// Qoute character. Used to remove special meaining from other characters.
		/// </summary>
		public char Quote
		{
			get
			{
				return SpecialChars[QuoteIndex];
			}
			set {
				SpecialChars[QuoteIndex] = value;
			}
		}

		/// <summary>
		/// Slots 0 and 1 back Delimiter and Quote. Slots 2 and 3 hold the line-break characters.
		/// </summary>
		protected char[] SpecialChars = new char[] { ',', '"', '\r', '\n' };
	}
}
