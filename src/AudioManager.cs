/*
 * Keeps sound effects and songs in dictionaries keyed by asset name and plays them by that name.
 * The files are loaded from the root folder given to the constructor. Each play call looks its
 * name up directly, so a name must be loaded first or the lookup throws. Loading a name again
 * replaces the earlier entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace MouseMaze
{
    /// <summary>
    /// Holds the game's sounds and songs by asset name. Sounds are .wav files and songs .ogg files
    /// in the content folder.
    /// </summary>
    public class AudioManager
    {
        private string rootDirectory;
        private Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        private Dictionary<string, Song> songs = new Dictionary<string, Song>();

        public AudioManager(string rootDirectory)
        {
            this.rootDirectory = rootDirectory;
        }

        public void LoadSound(string name)
        {
            sounds[name] = SoundEffect.FromFile(Path.Combine(rootDirectory, name + ".wav"));
        }

        public void LoadSong(string name)
        {
            songs[name] = Song.FromUri(name, new Uri(Path.Combine(rootDirectory, name + ".ogg")));
        }

        public void PlaySound(string name)
        {
            sounds[name].Play();
        }

        public void PlaySong(string name)
        {
            PlaySong(name, false);
        }

        /// <summary>
        /// IsRepeating is set before Play so the chosen mode applies to the song being started; the
        /// one-argument overload passes false.
        /// </summary>
        public void PlaySong(string name, bool repeat)
        {
            MediaPlayer.IsRepeating = repeat;
            MediaPlayer.Play(songs[name]);
        }
    }
}
