// A plain stand-in of the game engine's audio: nothing is played; a source keeps what it was
// asked to play, and at what volume, for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip
    {
        public string name;
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        /// <summary>What was asked for, oldest first, as "clip at volume".</summary>
        public readonly List<string> played = new List<string>();

        public void Play() { Keep(clip); }
        public void PlayOneShot(AudioClip c) { Keep(c); }
        void Keep(AudioClip c) { played.Add((c == null ? "nothing" : c.name) + " at " + Num(volume)); }

        internal override string Describe() =>
            "sounds [" + string.Join(", ", played) + "]" + (AudioListener.volume == 0 ? " (sound off)" : "");
    }

    public static class AudioListener
    {
        /// <summary>The volume of everything heard, 0 to 1.</summary>
        public static float volume = 1;
    }
}
