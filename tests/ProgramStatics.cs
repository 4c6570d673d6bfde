using System;
using System.Reflection;

namespace HiddenGame.Tests
{
	/// <summary>
	/// A new run of the program starts with the game's static state fresh; the tests run every
	/// game in one process, so the statics that a run fills (the SBS client and its caches under
	/// the first run's data folder, the store, the once-only flags) are put back to their start
	/// values before each game. Static readonly fields can't be,
	/// and keep the first game's values.
	/// </summary>
	public static class ProgramStatics
	{
		private static readonly string[] ClearedTypes =
		{
			"Alsanor.Services.SBS",
			"Alsanor.InAppPurchase.Store",
			"Alsanor.HiddenGame.Controller.Common.RefreshConfigsCommand",
			"Alsanor.HiddenGame.Controller.Audio.InitAudioCommand",
			"Alsanor.HiddenGame.Setup.HiddenAudio",
			"Alsanor.HiddenGame.Service.WWWLoader"
		};

		public static void Reset()
		{
			Assembly game = typeof(Alsanor.Services.SBS).Assembly;
			foreach (string name in ClearedTypes)
			{
				foreach (FieldInfo field in game.GetType(name, true).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!field.IsInitOnly && !field.IsLiteral)
					{
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
					}
				}
			}
			Type localization = game.GetType("Alsanor.HiddenGame.Model.Localization.Localization", true);
			localization.GetField("_general", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			localization.GetField("_episodeId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
	}
}
