// Stand-in for the Unity engine's audio (AudioSource, AudioClip). Nothing is heard: a source keeps
// its settings and whether it plays.

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        // Playback position in seconds.
        public float time { get; set; }

        public bool isPlaying { get; private set; }

        // Without a clip there is nothing to play.
        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            time = 0f;
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = clip != null;
        }
    }
}
