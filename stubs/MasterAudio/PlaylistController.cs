// Stand-in for Master Audio's PlaylistController (audio plugin not available here): one named player of a playlist, playing nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one playlist ("Music", "SFX", "Jingle"), named like it. Keeps its current clip, mute and
/// volume; its audio source never plays. Each lives on its own GameObject kept across scenes,
/// made the first time its name is asked for.
/// </summary>
public class PlaylistController : MonoBehaviour
{
	private static readonly Dictionary<string, PlaylistController> _instances = new Dictionary<string, PlaylistController>();

	private AudioSource _audioSource;

	/// <summary>
	/// The controller of this name, made if there was none (or it was destroyed).
	/// </summary>
	public static PlaylistController InstanceByName(string playlistControllerName)
	{
		PlaylistController controller;
		if (!_instances.TryGetValue(playlistControllerName, out controller) || !controller)
		{
			var go = new GameObject(playlistControllerName);
			Object.DontDestroyOnLoad(go);
			controller = go.AddComponent<PlaylistController>();
			controller._audioSource = go.AddComponent<AudioSource>();
			_instances[playlistControllerName] = controller;
		}
		return controller;
	}

	/// <summary>
	/// The controllers made so far and not destroyed.
	/// </summary>
	internal static IEnumerable<PlaylistController> Instances
	{
		get
		{
			foreach (var controller in _instances.Values)
			{
				if (controller)
					yield return controller;
			}
		}
	}

	public bool isMuted { get; internal set; }

	/// <summary>
	/// The volume set by MasterAudio's fades, from 0 to 1.
	/// </summary>
	public float PlaylistVolume { get; internal set; } = 1f;

	/// <summary>
	/// The clip last triggered, or null when stopped.
	/// </summary>
	public AudioClip CurrentPlaylistClip { get; internal set; }

	public AudioSource CurrentPlaylistSource
	{
		get { return _audioSource; }
	}

	public AudioSource ActiveAudioSource
	{
		get { return _audioSource; }
	}

	/// <summary>
	/// Lowers this playlist while another sound plays; nothing is heard here, so it changes nothing.
	/// </summary>
	public void DuckMusicForTime(float duckLength, float pitch, float duckedVolumeMultiplier)
	{
	}
}
