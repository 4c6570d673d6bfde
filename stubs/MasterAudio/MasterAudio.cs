// Stand-in for Master Audio (audio plugin not available here): keeps playlists, songs, mute and volume; plays nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's audio manager. Playlists and their songs, the current clip, mute and volume are
/// kept; no sound is made. The scene declares the playlists in Unity; here a playlist and the
/// controller of the same name come into being the first time a name is used.
/// </summary>
public class MasterAudio
{
	/// <summary>
	/// A named list of songs.
	/// </summary>
	public class Playlist
	{
		public string playlistName;
		public List<MusicSetting> MusicSettings = new List<MusicSetting>();
	}

	private static readonly Dictionary<string, Playlist> _playlists = new Dictionary<string, Playlist>();

	/// <summary>
	/// The playlist of this name (made empty if it did not exist yet).
	/// </summary>
	public static Playlist GrabPlaylist(string playlistName, bool logErrorIfNotFound)
	{
		Playlist playlist;
		if (!_playlists.TryGetValue(playlistName, out playlist))
		{
			playlist = new Playlist { playlistName = playlistName };
			_playlists[playlistName] = playlist;
		}
		return playlist;
	}

	public static void AddSongToPlaylist(string playlistName, AudioClip song, bool loopSong, float songPitch, float songVolume)
	{
		GrabPlaylist(playlistName, true).MusicSettings.Add(new MusicSetting
		{
			clip = song,
			isLoop = loopSong,
			pitch = songPitch,
			volume = songVolume
		});
	}

	/// <summary>
	/// Makes the song with this clip name the controller's current clip (its playlist has the
	/// controller's name), with the song's loop setting. An unknown name is logged and changes
	/// nothing.
	/// </summary>
	public static void TriggerPlaylistClip(string playlistControllerName, string clipName)
	{
		var controller = PlaylistController.InstanceByName(playlistControllerName);
		foreach (var song in GrabPlaylist(playlistControllerName, true).MusicSettings)
		{
			if (song.clip != null && song.clip.name == clipName)
			{
				controller.CurrentPlaylistClip = song.clip;
				controller.CurrentPlaylistSource.loop = song.isLoop;
				return;
			}
		}
		Debug.LogWarning("MasterAudio: no clip " + clipName + " in playlist " + playlistControllerName);
	}

	public static void MutePlaylist(string playlistControllerName)
	{
		PlaylistController.InstanceByName(playlistControllerName).isMuted = true;
	}

	public static void UnmutePlaylist(string playlistControllerName)
	{
		PlaylistController.InstanceByName(playlistControllerName).isMuted = false;
	}

	/// <summary>
	/// Stops the controller: it has no current clip any more.
	/// </summary>
	public static void StopPlaylist(string playlistControllerName)
	{
		var controller = PlaylistController.InstanceByName(playlistControllerName);
		controller.CurrentPlaylistClip = null;
		controller.CurrentPlaylistSource.loop = false;
	}

	/// <summary>
	/// Sets every controller's volume to the target at once (no fade is heard here).
	/// </summary>
	public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime)
	{
		foreach (var controller in PlaylistController.Instances)
			controller.PlaylistVolume = targetVolume;
	}
}
