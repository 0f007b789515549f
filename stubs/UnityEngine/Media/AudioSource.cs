// Stand-in for UnityEngine.AudioSource: no sound; remembers what it last played for the dump.
namespace UnityEngine
{
    public class AudioSource : Behaviour, Standin.IDumpable
    {
        private AudioClip lastClip;
        private bool lastWasOneShot;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }

        /// <summary>Clips have no length here: true from Play until Stop.</summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            lastClip = clip;
            lastWasOneShot = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastClip = clip;
            lastWasOneShot = true;
        }

        /// <summary>"[audio Music playing]", "[audio Music muted]", "[audio Click once]", "[audio Music stopped]";
        /// null when nothing was ever played.</summary>
        public string DumpInfo
        {
            get
            {
                if (lastClip == null && !isPlaying)
                {
                    return null;
                }
                string name = lastClip != null ? lastClip.name : "(no clip)";
                string state = mute ? "muted" : lastWasOneShot ? "once" : isPlaying ? "playing" : "stopped";
                return "[audio " + name + " " + state + "]";
            }
        }
    }
}
