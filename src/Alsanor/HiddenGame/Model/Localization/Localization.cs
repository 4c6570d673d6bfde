using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Model.Localization
{
	/// <summary>
	/// The game's texts in the current language: the general texts (Resources
	/// "Localization/Localization_{lang}") and the current episode's texts
	/// ("Episodes/{ep}/{format}/localization/localization.{lang}.json"). Each is a flat JSON object
	/// {key: text}; keys are case-insensitive and episode texts win over general ones.
	/// </summary>
	public static class Localization
	{
		private const string FALLBACK_LANGUAGE = "en";

		private static SystemLanguage _language = SystemLanguage.English;
		private static Dictionary<string, string> _general;
		private static Dictionary<string, string> _episode = NewDict();
		private static string _episodeId;

		/// <summary>
		/// Setting it loads the general texts of that language, and the texts of the episode last
		/// loaded (a reload of the same episode leaves its texts as they are).
		/// </summary>
		public static SystemLanguage Language
		{
			get { return _language; }
			set
			{
				_language = value;
				LoadGeneral();
				if (_episodeId != null)
				{
					LoadEpisode(_episodeId);
				}
			}
		}

		/// <summary>
		/// The text of the key, or the key itself where no text exists.
		/// </summary>
		public static string GetText(string key)
		{
			if (key == null)
			{
				return null;
			}
			string text;
			if (_episode.TryGetValue(key, out text) || General.TryGetValue(key, out text))
			{
				return text;
			}
			return key;
		}

		/// <summary>
		/// The text of the key with {0}, {1} … replaced by the arguments.
		/// </summary>
		public static string GetFormattedText(string key, params object[] args)
		{
			string text = GetText(key);
			try
			{
				return string.Format(text, args);
			}
			catch (FormatException)
			{
				AlsanorDebug.LogWarning("Localization: text does not fit its arguments: " + key);
				return text;
			}
		}

		/// <summary>
		/// The text of the key with its colour marks "[RRGGBB]…[-]" turned into rich text
		/// "&lt;color=#RRGGBB&gt;…&lt;/color&gt;".
		/// </summary>
		public static string GetColoredText(string key)
		{
			string text = GetText(key);
			text = Regex.Replace(text, @"\[([0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?)\]", "<color=#$1>");
			return text.Replace("[-]", "</color>");
		}

		/// <summary>
		/// All keys that have a text, general and episode.
		/// </summary>
		public static List<string> GetKeys()
		{
			return General.Keys.Union(_episode.Keys, StringComparer.OrdinalIgnoreCase).ToList();
		}

		/// <summary>
		/// Replaces the episode texts.
		/// </summary>
		public static void SetEpisodeDict(Dictionary<string, string> episodeDict)
		{
			_episode = episodeDict != null ? new Dictionary<string, string>(episodeDict, StringComparer.OrdinalIgnoreCase) : NewDict();
		}

		/// <summary>
		/// Loads the episode's texts in the current language, from the app for a bundled episode
		/// and from the download cache otherwise. The English texts are read first and the
		/// language's replace them once read, so English stands in for a missing language; with no
		/// English file the episode has no texts of its own.
		/// </summary>
		public static void LoadEpisode(string episodeId)
		{
			_episodeId = episodeId;
			string languageId = Language.ToIsoCode();
			LoadEpisode(episodeId, FALLBACK_LANGUAGE, () =>
			{
				if (languageId != FALLBACK_LANGUAGE)
				{
					LoadEpisode(episodeId, languageId, null);
				}
			});
		}

		private static void LoadEpisode(string episodeId, string languageId, Action then)
		{
			BaseLoader loader = GameConstants.IsBundledEpisode(episodeId) ? (BaseLoader) new WWWLoader(true) : new AAContentLoader();
			loader.LoadTextAsync(DataConstants.GetEpisodeLocalizationUrl(episodeId, languageId), json =>
			{
				if (!string.IsNullOrEmpty(json))
				{
					SetEpisodeDict(Parse(json));
				}
				else if (languageId == FALLBACK_LANGUAGE)
				{
					AlsanorDebug.LogWarning("Localization: no texts for episode " + episodeId);
					SetEpisodeDict(null);
				}
				if (then != null)
				{
					then();
				}
			});
		}

		private static Dictionary<string, string> General
		{
			get
			{
				if (_general == null)
				{
					LoadGeneral();
				}
				return _general;
			}
		}

		private static void LoadGeneral()
		{
			TextAsset asset = Resources.Load<TextAsset>(DataConstants.GetGeneralLocalizationResourceUrl(_language.ToIsoCode()));
			if (asset == null)
			{
				asset = Resources.Load<TextAsset>(DataConstants.GetGeneralLocalizationResourceUrl(FALLBACK_LANGUAGE));
			}
			_general = asset != null ? Parse(asset.text) : NewDict();
		}

		private static Dictionary<string, string> Parse(string json)
		{
			return new Dictionary<string, string>(JsonMapper.ToObject<Dictionary<string, string>>(json), StringComparer.OrdinalIgnoreCase);
		}

		private static Dictionary<string, string> NewDict()
		{
			return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}
	}
}
