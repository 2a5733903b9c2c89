// Stands in for Unity (the host), which can't be had here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Component
    {
        // Every clip played, in order
        public List<AudioClip> Played = new List<AudioClip>();

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public void PlayOneShot(AudioClip clip)
        {
            Played.Add(clip);
        }

        public void Play()
        {
            PlayOneShot(clip);
        }
    }
}
