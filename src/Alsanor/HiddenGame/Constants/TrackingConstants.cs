namespace Alsanor.HiddenGame.Constants {
	/// <summary>
	/// Tracking constants.
	/// </summary>
	public static class TrackingConstants {
		/// <summary>
		/// The tracking host such as downloaded from the Tracking Configurator.
		/// </summary>
		/// <value>The tracking host.</value>
		public const string TRACKING_HOST = "aaa.t.tracking.example/w";
	}
} // namespace Alsanor.HiddenGame.Constants
