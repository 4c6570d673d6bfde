// Stand-in for Master Audio's MusicSetting (audio plugin not available here): one song of a playlist.
using UnityEngine;

/// <summary>
/// A song in a playlist, with the settings it was added with.
/// </summary>
public class MusicSetting
{
	public AudioClip clip;
	public bool isLoop;
	public float pitch = 1f;
	public float volume = 1f;
}
