/*
 * Prepares MasterAudio playlists for the current episode. The first run in the process loads SFX
 * and Jingle clips from Resources. It also records which music names ship with the first bundled
 * episode, loading that episode if it is not the current one. Every run then drops music clips the
 * current episode does not need, loads the missing ones asynchronously, and releases the retained
 * command once all loads have answered.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public class InitAudioCommand : Command
    {
        /// <summary>
        /// Static, so the SFX, Jingle and bundled-music setup happens once per process and is
        /// shared by every instance.
        /// </summary>
        private static bool isInitialized = false;
        private static List<string> bundledMusic;

        private int filesLoaded = 0;
        private int filesRequired = 0;
        private List<string> requiredMusic;

        [Inject]
        public Player Player { get; set; }

        [Inject]
        public ILoaderService LoaderService { get; set; }

        public override void Execute()
        {
            if(!isInitialized)
            {
                List<AudioClip> sfxClips = Resources.LoadAll<AudioClip>("Audio/SFX").ToList();
                sfxClips.ForEach(delegate(AudioClip clip)
                {
                    MasterAudio.AddSongToPlaylist("SFX", clip, false, 1, 1);
                }
                );

                List<AudioClip> jingleClips = Resources.LoadAll<AudioClip>("Audio/Jingle").ToList();
                jingleClips.ForEach(delegate(AudioClip clip)
                {
                    MasterAudio.AddSongToPlaylist("Jingle", clip, false, 1, 1);
                }
                );
                // Retained before the branch because both the bundled-episode load and the music
                // loads can finish after Execute returns.
                Retain();
                if (Player.CurrentEpisode.Id == GameConstants.BUNDLED_EPISODES[0])
                {
                    bundledMusic = Player.CurrentEpisode.EpisodeAudio.AllMusicNames;
                    isInitialized = true;
                    SetupMusic();
                }
                else
                {
                    LoaderService.LoadEpisode(GameConstants.BUNDLED_EPISODES[0], delegate(Episode ep)
                    {
                        
                        bundledMusic = ep.EpisodeAudio.AllMusicNames;
                        isInitialized = true;
                        SetupMusic();
                    }, false);
                }
            }
            else
            {
                SetupMusic();
            }
        }

        private void SetupMusic()
        {
            requiredMusic = Player.CurrentEpisode.EpisodeAudio.AllMusicNames;
            // Clearing compares against the full required list, so clips the episode still needs
            // stay loaded.
            ClearMusicPlayList();

            IEnumerable<string> listLoaded =
                    from setting in MasterAudio.GrabPlaylist("Music", true).MusicSettings
                    where setting.clip != null
                    select setting.clip.name;

            // Keeps only songs not yet in the playlist, and HandleClipLoaded counts against this
            // filtered list. Example: with a, b and c required and a already loaded, b and c
            // remain, so Release follows the second load callback.
            requiredMusic = requiredMusic.Where(song => !listLoaded.Contains(song)).ToList();

            if (requiredMusic.Count == 0)
            {
                Release();
                return;
            }
            LoadMusic();
        }

        private void ClearMusicPlayList()
        {
            var musicPlaylist = MasterAudio.GrabPlaylist("Music", true).MusicSettings;
            if (musicPlaylist != null)
            {
                for (int i = 0; i < musicPlaylist.Count; i++)
                {
                    MusicSetting song = musicPlaylist[i];
                    if (song.clip != null && !requiredMusic.Contains(song.clip.name))
                    {
                        Object.Destroy(song.clip);
                        // Stepping i back re-checks the element that shifted into slot i after the
                        // removal.
                        musicPlaylist.RemoveAt(i--);
                    }
                }
            }
        }

        private void LoadMusic()
        {
            BaseLoader bundleLoader = new WWWLoader(true);
            BaseLoader dlcLoader = new AAContentLoader();
            
            foreach (string music in requiredMusic)
            {
                // Bundled songs are read from the bundled episode directory through WWWLoader, all
                // others from the general episode directory through the content loader; either way
                // the path ends in music/<name>.mp3.
                bool isBundled = bundledMusic.Contains(music);
                string song = (isBundled ? DataConstants.EpisodeBundledDirectory : DataConstants.EpisodeGeneralDirectory) 
                    + "music" 
                    + "/" + music 
                    + ".mp3";
                
                // A per-iteration copy, so each callback reports its own song name.
                string tempName = music;
                var loader = isBundled ? bundleLoader : dlcLoader;

                loader.LoadAudioClip(song, delegate (AudioClip clip)
                {
                    HandleClipLoaded(clip, tempName);
                });
            }
        }

        private void HandleClipLoaded(AudioClip clip, string name)
        {
            if (clip != null)
            {
                // Renamed to the requested name so the name comparisons in SetupMusic and
                // ClearMusicPlayList match on later runs.
                clip.name = name;
                MasterAudio.AddSongToPlaylist("Music", clip, false, 1, 1);
            }
            
            // A null clip still counts, so a failed load cannot keep the command retained.
            if (++filesLoaded == requiredMusic.Count)
            {
                Release();
            }
        }
    }
}
