namespace Alsanor.HiddenGame.Model.Player.Progress
{
	/// <summary>
	/// The formats that saved progress has had.
	/// </summary>
	public static class Progress
	{
		public static class FormatVersions
		{
			/// <summary>
			/// Progress saved before a format version was written.
			/// </summary>
			public const int None = 0;
		}
	}
}
