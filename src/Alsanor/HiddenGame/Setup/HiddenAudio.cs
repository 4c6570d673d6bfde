/*
 * Lets only the first instance run, using a static flag, so later copies destroy themselves. The
 * first instance activates its children. It mutes the Music playlist whenever MusicDetection
 * reports music already playing, checking both at startup and on each state change.
 */
using Alsanor.HiddenGame.Model.Player.Setting;
using UnityEngine;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Util;

namespace Alsanor.HiddenGame.Setup
{
	public class HiddenAudio : MonoBehaviour
	{
		private static bool isInitialized = false;

		private void Awake()
		{
			// Avoid dual instances on scene changes
			if (isInitialized)
			{
				Destroy(gameObject);
				return;
			}
			
			foreach(Transform child in transform)
			{
				var obj = child.gameObject;
				obj.SetActive(true);
			}
			
			MusicDetection.OnMusicStateChanged += OnMusicStateChanged;
			ToggleMusic();

			isInitialized = true;
		}

		private void OnDestroy()
		{
			// Duplicates destroyed in Awake also run this, removing a handler they never added,
			// which C# event removal ignores.
			MusicDetection.OnMusicStateChanged -= OnMusicStateChanged;
		}

		private void OnMusicStateChanged(string state)
		{
			ToggleMusic();
		}

		private void ToggleMusic()
		{
			if (MusicDetection.IsMusicPlaying())
			{
				MasterAudio.MutePlaylist("Music");
			}
		}
	}
}
