// Stand-in for Unity's audio types (UnityEngine): AudioClip, AudioSource (Play sets isPlaying, Stop clears it) and AudioListener; no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        bool m_Paused;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        public float maxDistance = 500f;

        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play() { m_Playing = true; m_Paused = false; time = 0f; }
        public void Stop() { m_Playing = false; m_Paused = false; time = 0f; }
        public void Pause() { if (m_Playing) m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour
    {
    }
}
