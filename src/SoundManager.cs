/*
 * Plays music on one looping source and effects on a pool of sources. Three switches (mute, music
 * off, shake) are saved in PlayerPrefs as 0 or 1. PlaySound reuses any idle source and adds one
 * only when all are busy, so the pool grows to the largest number of sounds ever playing at once.
 * Toggling any switch stops the music if mute or music-off is then on, but switching back never
 * restarts it: PlayMusic must be called again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENBEVANGames
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance { get; private set; }

        public AudioClip background;
        public AudioClip button;
        public AudioClip revive;
        public AudioClip byoyomi;
        // One a character, by PlayersManager.SelectedPlayersIndex.
        public AudioClip[] animal;

        const string MUTE = "SoundMute";
        const string MUSIC_OFF = "MusicOff";
        const string SHAKE = "Shake";

        /// <summary>
        /// Created in Awake, so PlayMusic and StopMusic need Awake to have run.
        /// </summary>
        AudioSource musicSource;
        readonly List<AudioSource> soundSources = new List<AudioSource>();

        void Awake()
        {
            Instance = this;
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
        }

        /// <summary>
        /// With notAgain true, a clip that is still playing is not started again. Nothing plays
        /// while muted.
        /// </summary>
        public void PlaySound(AudioClip clip, bool notAgain, float volume = 1)
        {
            // notAgain matches by clip across all sources: with it true, a second press while the
            // first clip still plays stays silent.
            if (IsMuted() || (notAgain && soundSources.Exists(s => s.isPlaying && s.clip == clip)))
            {
                return;
            }
            AudioSource source = soundSources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                soundSources.Add(source);
            }
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }

        public void PlayMusic()
        {
            if (!IsMuted() && !IsMusicOff())
            {
                musicSource.clip = background;
                musicSource.Play();
            }
        }

        public void StopMusic()
        {
            musicSource.Stop();
        }

        public bool IsMuted()
        {
            return PlayerPrefs.GetInt(MUTE) == 1;
        }

        public void ToggleMute()
        {
            Toggle(MUTE);
        }

        public bool IsMusicOff()
        {
            return PlayerPrefs.GetInt(MUSIC_OFF) == 1;
        }

        public void ToggleMusic()
        {
            Toggle(MUSIC_OFF);
        }

        public bool IsShake()
        {
            return PlayerPrefs.GetInt(SHAKE) == 1;
        }

        public void ToggleShake()
        {
            Toggle(SHAKE);
        }

        void Toggle(string key)
        {
            // A missing key reads as 0, so the first toggle writes 1.
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) == 1 ? 0 : 1);
            if (IsMuted() || IsMusicOff())
            {
                StopMusic();
            }
        }
    }
}
