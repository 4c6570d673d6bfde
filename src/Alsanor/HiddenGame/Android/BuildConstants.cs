/*
 * Collects compile-time string constants: three bundle identifiers and several folder paths, where
 * each asset subfolder is built by concatenating onto ASSETS_FOLDER, so every path keeps its
 * trailing slash.
 */
namespace Alsanor.HiddenGame.Android {
	public static class BuildConstants {
		public const string MANTIS_SHRIMP_BUNDLE_IDENTIFIER = "net.norvalin.agentalice";
		public const string ALSANOR_BUNDLE_IDENTIFIER = "com.alsanor.agentalice";
		public const string HOCKEYAPP_BUNDLE_IDENTIFIER = "com.alsanor.hiddengameinhouse";
		public const string CONFIG_FOLDER = "../../AgentAliceAndroidConfig/";
		public const string ASSETS_FOLDER = "Assets/";
		/// <summary>
		/// Resolves at compile time to "Assets/Resources/".
		/// </summary>
		public const string RESOURCE_FOLDER = ASSETS_FOLDER + "Resources/";
		public const string APP_ICON_FOLDER = ASSETS_FOLDER + "Art/Textures/AppIcons/";
		public const string SPLASH_SCREEN_FOLDER = ASSETS_FOLDER + "Art/Textures/SplashScreen/";
	}
}//Alsanor.HiddenGame.Android
