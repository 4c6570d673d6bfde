namespace Alsanor.HiddenGame.Constants {
	public static class DataConstants {
		public const string PLAYER_FILE_NAME = "player";
		public const string GLOBAL_PROGRESS_FILE_NAME = "global_progress";
		public const string SETTINGS_FILE_NAME = "settings";

		public const string AUDIO_GROUP_MUSIC = "Music";
		public const string AUDIO_GROUP_SFX = "SFX";
		public const string AUDIO_GROUP_JINGLE = "Jingle";

		public const string RELATIVE_PATH_RESOURCES_AUDIO_MUSIC = "Audio/Music";
		public const string RELATIVE_PATH_RESOURCES_AUDIO_SFX = "Audio/SFX";
		public const string RELATIVE_PATH_RESOURCES_AUDIO_JINGLE = "Audio/Jingle";

		public const string RELATIVE_PATH_BUNDLED_MUSIC = "music";

		public const string JSON_EXTENSION = ".json";
		public const string MP4_EXTENSION = ".mp4";
		public const string MUSIC_EXTENSION = ".mp3";
		public const string ASSETBUNDLE_FILE_EXTENSION = ".unity3d";


		/// <summary>
		/// Lives on the shared drive rather than in the project; the spreadsheet names are the
		/// episodeId plus one of the suffixes below.
		/// </summary>
		public const string GOOGLEDRIVE_LOCALIZATION_DIR = "HiddenGame/Story+ArtContent/Localization";
		private const string DIALOGUE_LOCALIZATION_SPREADSHEET_SUFFIX = ".dialogue";
		private const string OBJECTS_LOCALIZATION_SPREADSHEET_SUFFIX = ".objects";
		private const string GENERAL_LOCALIZATION_SPREADSHEET_SUSFFIX = ".general";

		public const string GOOGLEDRIVE_BALANCING_DIR = "HiddenGame/Balancing+Metrics";

		//RELATIVE to Resources directory
		private const string RESOURCES_DIR = "Assets/Resources/";
		///Directory of where platform episodes are stored
		public const string EPISODE_DIR = "Episodes";
		/// directory format of episodes and their content. Episodes/{0}/ 
		public const string EPISODE_DIR_RELATIVE = "Episodes/{0}/";
		/// directory format of specific platform of specific episode: {0} represents the episodeId, {1} is the AssetFormat
		public const string PLATFORM_DIR_RELATVE = "Episodes/{0}/{1}/";


		///AssetBundle name of generic unity3d bundle containing shared files (channel selection media, global map icons)
		public const string EPISODE_GENERAL = "aa_general";
		///directory of generic content: {0} represents the AssetFormat
		public const string EPISODE_GENERAL_DIR = "Episodes/aa_general/{0}/";
		///directory name of generic global map icons
		public const string EPISODE_GENERAL_GLOBALMAP_DIR_NAME = "global_map";
		///directory of generic global map icons: {0} represents the AssetFormat
		public const string EPISODE_GENERAL_GLOBALMAP_DIR = "Episodes/aa_general/{0}/global_map";

		///AssetBundle name of generic unity3d bundle containing content shared by all Episodes (in particular char models)
		public const string EPISODE_BUNDLED = "aa_bundled";
		///directory of generic content: {0} represents the AssetFormat
		public const string EPISODE_BUNDLED_DIR = "Episodes/aa_bundled/{0}/";

		/// {0} represents the episodeId
		public const string EPISODESETTING_FILENAME = "{0}.episode_setting.json";
		///format of episode setting url: {0} is the episodeId and {1} the platform AssetFormat
		public const string EPISODESETTING_PATH_FORMAT = "Episodes/{0}/{1}/{0}.episode_setting.json";
		///format of episode localization url: {0} is the episodeId {1} the platform AssetFormat and {2} the languageId
		public const string LOCALIZATION_EPISODE_FORMAT = "Episodes/{0}/{1}/localization/localization.{2}.json";
		///format of episode cutscene url: {0} is the episodeId {1} the platform AssetFormat and {2} the cutsceneId
		public const string CUTSCENE_PATH_FORMAT = "Episodes/{0}/{1}/cutscenes/{2}.mp4";

		///format of audio url: {0} is the episodeId {1} the platform AssetFormat and {2} audioId
		public const string AUDIO_PATH_FORMAT = "Episodes/{0}/{1}/music/{2}.mp3";
		///format of cutscene id that is used for cutscene trailer: {0} is the episodeId
		public const string TRAILER_CUTSCENE_ID = "{0}.trailer";

		/// <summary>
		/// Used with string.Format and an extra AssetFormat argument that the pattern ignores; the
		/// identifier depends only on the episodeId.
		/// </summary>
		public const string EPISODEDATA_FILENAME = "{0}.episode_data";
		///format of episodeData url: {0} is the episodeId {1} the platform AssetFormat
		public const string EPISODEDATA_PATH_FORMAT = "Episodes/{0}/{1}/{0}.episode_data.unity3d";

		///format of generic globalMapIcon url: {0} is the AssetFormat {1} the episodeId
		public const string GLOBALMAPICON_PATH_FORMAT = "Episodes/aa_general/{0}/global_map/{1}.global_map_icon.unity3d";
		///format of bundled main characers url: {0} is the AssetFormat {1} the charid
		public const string MAIN_CHARACTERS_PATH = "Episodes/aa_bundled/{0}/characters/aa_bundled.character.{1}.unity3d";

		///format of sceneData url: {0} is the episodeId {1} the platform AssetFormat {2} the sceneId 
		public const string SCENEDATA_PATH_FORMAT = "Episodes/{0}/{1}/scenes/{0}.{2}.scene_object.unity3d";
		///format of sceneBackground url: {0} is the episodeId {1} the platform AssetFormat {2} the sceneId 
		public const string SCENEBACKGROUND_PATH_FORMAT = "Episodes/{0}/{1}/scenes/{0}.{2}.scene_background.unity3d";

		///format of puzzleData url: {0} is the episodeId {1} the platform AssetFormat {2} the puzzleId 
		public const string PUZZLEDATA_PATH_FORMAT = "Episodes/{0}/{1}/puzzles/{0}.puzzle_data.{2}.unity3d";

		///format of characterModel url: {0} is the episodeId {1} the platform AssetFormat {2} the speakerId 
		public const string CHARACTER_PATH_FORMAT = "Episodes/{0}/{1}/characters/{0}.character.{2}.unity3d";

		public const string CHALLENGE_ICON_PREFIX = "challenge_part";




		//Relative path and formatt in Resources dirs
		private const string LOCALIZATION_GENERAL_FORMAT = "Localization/Localization_{0}";
		private const string DIALOGUE_BACKGROUND_PATH = "Art/Backgrounds/Dialogues/{0}";

		private const string EPISODEPROGRESS_FORMAT = "EpisodeProgress_{0}";

		private const string DEFAULT_TASK_ICONS_PATH_FORMAT = "Icons/icon_{0}";

		//Config names
		public const string RELATIVE_PATH_RESOURCES_CONFIGURATION = "Configuration/";
		public const string CONFIG_EPISODE_RELEASE_LIST = "episode_release_list";
		public const string CONFIG_FORCE_UPDATE = "force_update";
		public const string CONFIG_TIMER_PRICE = "timer_price_configuration"; //full path: Configuration/timer_price_configuration.json
		public const string CONFIG_SHOP_ITEMS = "shop_items"; //full path: Configuration/shop_items.json
		public const string CONFIG_HO_BONUS_SETTINGS = "ho_bonus_settings"; //full path: Configuration/ho_bonus_settings.json
		public const string CONFIG_EPISODE_GATE = "episode_gate"; //full path: Configuration/episode_gate.json
		public const string CONFIG_CHALLENGES_CONFIG = "challenges_config"; //full path: Configuration/challenges_config.json
		public const string CONFIG_GENERIC_CONFIGURATION = "generic_configuration"; //full path: Configuration/generic_configuration.json
		public const string CONFIG_FUNNEL_STEPS = "funnel_steps"; //full path: Configuration/funnel_steps.json
		public const string CONFIG_EPISODE_MASTERY_SCORES = "episode_mastery_scores"; //full path: Configuration/episode_mastery_scores.json

		//utils
		public static string GetEpisodeDialogueLocalizationSpreadSheet(string episodeId) {
			return episodeId + DIALOGUE_LOCALIZATION_SPREADSHEET_SUFFIX;
		}
		public static string GetEpisodeObjectsLocalizationSpreadSheet(string episodeId) {
			return episodeId + OBJECTS_LOCALIZATION_SPREADSHEET_SUFFIX;
		}
		public static string GetEpisodeGeneralLocalizationSpreadSheet(string episodeId) {
			return episodeId + GENERAL_LOCALIZATION_SPREADSHEET_SUSFFIX;
		}
		public static string GetEpisodeSettingUrl(string episodeId) {
			return string.Format(EPISODESETTING_PATH_FORMAT, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId));
		}
		public static string GetEpisodeDataBundleUrl(string episodeId) {
			return string.Format(EPISODEDATA_PATH_FORMAT, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId));
		}
		public static string GetEpisodeDataIdentifier(string episodeId) {
			return string.Format(EPISODEDATA_FILENAME, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId));
		}
		public static string GetEpisodeGlobalMapIconBundleUrl(string episodeId) {
			// Global map icons always use the general bundle's LaterFormat, not the episode's own
			// format, so every episode's icon sits under one folder.
			return string.Format(GLOBALMAPICON_PATH_FORMAT, AssetFormats.LaterFormat, episodeId);
		}
		public static string EpisodeBundledDirectory {
			get{
				// The bundled directory uses BundledFormat, which may differ from the format used
				// for aa_general.
				return string.Format(EPISODE_BUNDLED_DIR, AssetFormats.BundledFormat);
			}
		}

		public static string EpisodeGeneralDirectory {
			get{
				return string.Format(EPISODE_GENERAL_DIR, AssetFormats.LaterFormat);
			}
		}

		public static string GetSceneDataBundleUrl(string episodeId, string sceneId) {
			return string.Format(SCENEDATA_PATH_FORMAT, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId), sceneId);
		}

		public static string GetSceneBackgroundBundleUrl(string episodeId, string sceneId) {
			return string.Format(SCENEBACKGROUND_PATH_FORMAT, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId), sceneId);
		}

		public static string GetPuzzleDataBundleUrl(string episodeId, string puzzleId) {
			return string.Format(PUZZLEDATA_PATH_FORMAT, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId), puzzleId);
		}

		public static string GetCharacterBundleUrl(string episodeId, string speakerId) {
			return string.Format(CHARACTER_PATH_FORMAT, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId), speakerId);
		}
		public static string GetEpisodeLocalizationUrl(string episodeId, string languageId) {
			return string.Format(LOCALIZATION_EPISODE_FORMAT, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId), languageId);
		}
		public static string GetGeneralLocalizationResourceUrl(string languageId) {
			return string.Format(LOCALIZATION_GENERAL_FORMAT, languageId);
		}
		public static string GetMainCharacterDataPath(string charId) {
			return string.Format(MAIN_CHARACTERS_PATH, AssetFormats.BundledFormat, charId);
		}

		public static string GetDialogueBackgroundFolder() {
			// Combine followed by GetDirectoryName drops the "{0}" placeholder, giving the
			// Assets/Resources/Art/Backgrounds/Dialogues folder for editor use.
			return System.IO.Path.GetDirectoryName(System.IO.Path.Combine(RESOURCES_DIR, DIALOGUE_BACKGROUND_PATH));
		}
		public static string GetDialogueBackgroundSpritePath(string spriteName) {
			return string.Format(DIALOGUE_BACKGROUND_PATH, spriteName);
		}

		public static string GetDefaultTaskIconsPath(string id) {
			// Lower-cased so that ids in any case map to one icon file; a null id throws.
			return string.Format(DEFAULT_TASK_ICONS_PATH_FORMAT, id.ToLower());
		}

		public static string GetEpisodeProgressName(string episodeId) {
			return string.Format(EPISODEPROGRESS_FORMAT, episodeId);
		}

		public static string GetCutsceneFile(string episodeId, string cutsceneId) {
			return string.Format(CUTSCENE_PATH_FORMAT, episodeId, AssetFormats.GetAssetFormatForEpisode(episodeId), cutsceneId);
		}
	}
}
