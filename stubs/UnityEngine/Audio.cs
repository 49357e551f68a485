// Stands in for UnityEngine's audio as plain state: sources keep their clip, settings and playing state; nothing sounds.
namespace UnityEngine
{
    /// <summary>Placeholder clips last one second.</summary>
    public class AudioClip : Object
    {
        internal AudioClip() { }

        public float length => 1f;
    }

    /// <summary>Plays on the unscaled clock, at pitch speed; a clip that is not looping stops at its end.</summary>
    public class AudioSource : Behaviour
    {
        bool m_playing;
        float m_startTime;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying => m_playing && clip != null && (loop || (Time.realtimeSinceStartup - m_startTime) * pitch < clip.length);

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.realtimeSinceStartup;
        }

        public void Stop() { m_playing = false; }

        /// <summary>A fire-and-forget sound: nothing to keep (a null clip is allowed).</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
