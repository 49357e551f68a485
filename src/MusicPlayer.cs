/*
 * Plays background music through one persistent AudioSource owned by a lazily created singleton.
 * Volume keeps the user setting clamped to 0..1, and Update, supplied a p_maxV value through the
 * camera speed handler interface, fades the source toward a target volume. In the Menu scene the
 * target is a fixed fraction of the setting; elsewhere it rises with p_maxV. Play only sets a
 * flag; Update then starts a random track whenever the source is idle.
 */
using System;
using UnityEngine;


public class MusicPlayer : CameraSpeedHandlers.IHandler
{
    private const float MIN_VOLUME = 0.25f;
    private const float MENU_VOLUME = 0.30f;

    private MusicPlayer()
    {
        GameObject go = new GameObject("MusicPlayerAudioSource");
        // DontDestroyOnLoad keeps the music source alive across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(go);
        m_source = go.AddComponent<AudioSource>();
        m_source.playOnAwake = false;
        m_source.volume = 0.0f;
        Volume = GUIMySettings.VolumeMusic;
    }

    private static MusicPlayer s_instance = null;
    public static MusicPlayer Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new MusicPlayer();
                // Registers the singleton once, on first access, so it gets Update calls with
                // p_maxV.
                CameraSpeedHandlers.Instance.AddHandler(s_instance);
            }

            return s_instance;
        }
    }

    private AudioSource m_source = null;
    private bool m_isPlaying = false;
    private string[] m_playList = { "Music/track2" };
    private float m_volume = 0.2f;

    public float Volume
    {
        get { return m_volume; }
        set
        {
            m_volume = Mathf.Clamp01(value);
            if(m_source != null)
            {
                m_source.volume = m_volume * MENU_VOLUME;
            }
        }
    }

    public void Play()
    {
        m_isPlaying = true;
    }

    public bool IsFinished
    {
        get
        {
            return false;
        }
    }

    public void Update(float p_maxV)
    {
        if (Volume == 0.0f)
        {
            if (m_source != null && m_source.isPlaying)
            {
                m_source.volume = 0.0f;
                m_source.Stop();
            }
            return;
        }

        // Frames of 0.2 seconds or longer skip the fade, so a hitch does not cause a volume jump.
        if(Time.deltaTime < 0.2f)
        {
            if(Application.loadedLevelName == "Menu")
            {
                m_source.volume =  Mathf.Lerp(m_source.volume, m_volume * MENU_VOLUME, Mathf.Min(0.06f, Time.deltaTime * 0.2f));
            }
            else if(p_maxV < 200.0f)
            {
                // Target is m_volume*(0.25+p_maxV*0.02): with m_volume 0.8 and p_maxV 10 it is
                // 0.36; from p_maxV 37.5 up the clamp caps it at m_volume, and at 200 or more the
                // volume is left unchanged.
                m_source.volume = Mathf.Clamp(Mathf.Lerp(m_source.volume, m_volume * (MIN_VOLUME + p_maxV * 0.02f), Mathf.Min(0.06f, Time.deltaTime * 0.3f)), 0.0f, m_volume);
            }
        }

        // Once Play was called, an idle source gets a new random track, so music restarts after
        // each clip ends.
        if (m_isPlaying && !m_source.isPlaying)
        {
			AudioClip clip = (AudioClip)Resources.Load(m_playList[UnityEngine.Random.Range(0, m_playList.Length)]);
            m_source.clip = clip;
            m_source.Play();
        }
    }
}
