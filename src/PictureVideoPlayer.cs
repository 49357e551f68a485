/*
 * A scene-persistent singleton, created on first access, that plays still pictures as video: an
 * intro clip built from bundled images plus four clips whose frames download as numbered JPEGs.
 * Each Update gives one loading step to the first clip that is neither ready nor failed, throttled
 * more tightly outside the menu scene. GetCurrentPicture advances frames at 25 fps from real time
 * and moves on to the next ready clip after a clip's last frame, wrapping back to the intro.
 * Failed or unfinished clips are skipped during playback.
 */
using UnityEngine;

public class PictureVideoPlayer : MonoBehaviour
{
    const string LOADING_IMAGE = "Textures/Adds/alrotia_cube";

    /// <summary>
    /// Minimum seconds between loading steps: nearly every frame in the menu, four times a second
    /// elsewhere.
    /// </summary>
    const float REFRESH_TIME_MENU = 0.001f;
    const float REFRESH_TIME_GAME = 0.25f;

    const float FRAME_RATE = 25f;
    const float FRAME_TIME = 1f / FRAME_RATE;

    private float m_lastRefreshTime = 0f;

    private int m_currClipIndex = 0;
    private int m_currFrameIndex = 0;
    /// <summary>
    /// Real-time stamp of the frame being shown; it advances in FRAME_TIME steps.
    /// </summary>
    private float m_frameTime = 0;

    private bool m_allClipsLoaded = false;

    private Clip[] m_clipList;

    private static PictureVideoPlayer s_instance = null;
    public static PictureVideoPlayer Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject lGo = new GameObject("PictureVideoPlayer");
                DontDestroyOnLoad(lGo);
                s_instance = lGo.AddComponent<PictureVideoPlayer>();
            }

            return s_instance;
        }
    }

    public float REFRESH_TIME
    {
        get
        {
            return (Application.loadedLevelName == MyConst.Scenes.MENU) ? REFRESH_TIME_MENU : REFRESH_TIME_GAME;
        }
    }

    private void Awake()
    {
        m_frameTime = Time.realtimeSinceStartup;

        m_clipList = new Clip[5];
        m_clipList[0] = new IntroClip();
        m_clipList[1] = new WWWClip("http://media.example/clips/rider1a/", 115);
        m_clipList[2] = new WWWClip("http://media.example/clips/rider1b/", 148);
        m_clipList[3] = new WWWClip("http://media.example/clips/rider2a/", 63);
        m_clipList[4] = new WWWClip("http://media.example/clips/rider2b/", 76);
    }

    private void Update()
    {
        // Clips load strictly in order. m_allClipsLoaded is set only when the scan reaches the
        // last clip, which means every clip before it is already ready or failed.
        if (!m_allClipsLoaded && m_lastRefreshTime + REFRESH_TIME < Time.realtimeSinceStartup)
        {
            for (int i = 0; i < m_clipList.Length; ++i)
            {
                if (!m_clipList[i].m_isReady && !m_clipList[i].m_isFailed)
                {
                    m_clipList[i].UpdateLoadingState();
                    break;
                }
                else if (i == m_clipList.Length - 1)
                {
                    m_allClipsLoaded = true;
                }
            }

            m_lastRefreshTime = Time.realtimeSinceStartup;
        }
    }

    public void Pause()
    {
        // Resetting the clock makes GetCurrentPicture catch up only from now, not over the time
        // since the last shown frame.
        m_frameTime = Time.realtimeSinceStartup;
    }

    public Texture GetCurrentPicture()
    {
        if (!m_clipList[0].m_isReady)
        {
            m_frameTime = Time.realtimeSinceStartup;
            return Resources.Load(LOADING_IMAGE) as Texture;
        }

        // Catches up on elapsed time. With 0.1 s elapsed, two frames advance and m_frameTime moves
        // 0.08 s, carrying the remainder forward.
        while (m_frameTime + FRAME_TIME < Time.realtimeSinceStartup)
        {
            m_frameTime += FRAME_TIME;
            ++m_currFrameIndex;
            if (m_currFrameIndex >= m_clipList[m_currClipIndex].m_textures.Length)
            {
                m_currFrameIndex = 0;
                ++m_currClipIndex;
                // Skips clips still loading or failed; the intro at index 0 is ready from
                // construction, so wrapping always lands on a playable clip.
                while (m_currClipIndex < m_clipList.Length && !m_clipList[m_currClipIndex].m_isReady)
                    ++m_currClipIndex;
                if (m_currClipIndex == m_clipList.Length)
                {
                    m_currClipIndex = 0;
                }
            }
        }
        return m_clipList[m_currClipIndex].m_textures[m_currFrameIndex];
    }

    private abstract class Clip
    {
        /// <summary>
        /// A clip is finished when either flag is set; m_textures has one slot per frame.
        /// </summary>
        public bool m_isReady = false;
        public bool m_isFailed = false;

        public Texture[] m_textures;

        public abstract void UpdateLoadingState();
    }

    private class IntroClip : Clip
    {
        public IntroClip()
            : base()
        {
            // 120 frames in total, three images of 40 frames each, so each image shows for 1.6 s
            // at 25 fps.
            int lFrames = 40;
            m_textures = new Texture[lFrames * 3];
            for (int i = 0; i < lFrames; ++i)
                m_textures[i] = Resources.Load(LOADING_IMAGE) as Texture;
            for (int i = lFrames; i < lFrames * 2; ++i)
                m_textures[i] = Resources.Load("Textures/Adds/gglogo") as Texture;
            for (int i = lFrames * 2; i < lFrames * 3; ++i)
                m_textures[i] = Resources.Load("Textures/hbfacelogo") as Texture;

            m_isReady = true;
        }

        public override void UpdateLoadingState()
        {
        }
    }

    private class WWWClip : Clip
    {
        /// <summary>
        /// One download slot per frame index, cleared once its texture is taken.
        /// </summary>
        private WWW[] m_streams;

        private const int MAX_STREAMS_MENU = 3;
        private const int MAX_STREAMS_GAME = 1;
        private const int TEX_IDLE_FRAMES_MENU = 1;
        private const int TEX_IDLE_FRAMES_GAME = 3;
        private int m_lastTexLoadFrame = 0;

        private string m_folderURL;

        private int MAX_STREAMS
        {
            get { return (Application.loadedLevelName == MyConst.Scenes.MENU) ? MAX_STREAMS_MENU : MAX_STREAMS_GAME; }
        }

        /// <summary>
        /// Minimum frames between converting finished downloads to textures, which spreads that
        /// work across frames.
        /// </summary>
        private int TEX_IDLE_FRAMES
        {
            get
            {
                return (Application.loadedLevelName == MyConst.Scenes.MENU) ? TEX_IDLE_FRAMES_MENU : TEX_IDLE_FRAMES_GAME;
            }
        }

        public WWWClip(string pFolderURL, int pPictureCount)
        {
            m_folderURL = pFolderURL;
            m_textures = new Texture[pPictureCount];
            m_streams = new WWW[pPictureCount];
        }

        public override void UpdateLoadingState()
        {
            if (m_isFailed || m_isReady)
                return;

            int lMissingTexCount = 0;
            int lFreeStreamIndex = -1;
            int lActiveStreamCount = 0;
            // Scans slots without a texture and stops at the first one that has no stream, so
            // slots after it are not inspected this pass.
            for (int i = 0; i < m_streams.Length; ++i)
            {
                if (m_textures[i] == null)
                {
                    if (m_streams[i] == null)
                    {
                        lFreeStreamIndex = i;
                        break;
                    }
                    if (!m_streams[i].isDone)
                    {
                        ++lActiveStreamCount;
                    }
                    else if (m_streams[i].error != null)
                    {
                        // A single download error marks the whole clip failed, and later calls
                        // return immediately.
                        m_isFailed = true;
                        Debug.Log("PictureVideoPlayer: Clip: " + m_streams[i].error);
                    }
                    else if (Application.loadedLevelName == MyConst.Scenes.MENU && m_lastTexLoadFrame + TEX_IDLE_FRAMES < Time.frameCount)
                    {
                        m_textures[i] = m_streams[i].texture;
                        // Keeps the downloaded texture alive across scene loads.
                        DontDestroyOnLoad(m_textures[i]);
                        m_streams[i] = null;
                        m_lastTexLoadFrame = Time.frameCount;
                    }
                    else
                    {
                        ++lMissingTexCount;
                    }
                }
            }

            if (lFreeStreamIndex != -1)
            {
                // Starts downloads for the free slot and the slots after it up to the cap; with a
                // cap of 3 and 1 active, two new downloads start.
                int lMaxActiveStreams = MAX_STREAMS - lActiveStreamCount;
                if (lMaxActiveStreams > 0)
                {
                    for (int i = 0; i < lMaxActiveStreams && lFreeStreamIndex + i < m_streams.Length; ++i)
                    {
                        m_streams[i + lFreeStreamIndex] = new WWW(m_folderURL + "/" + (i + lFreeStreamIndex) + ".jpg");
                    }
                }
            }
            else if (lActiveStreamCount == 0 && lMissingTexCount == 0)
            {
                m_isReady = true;
            }
        }
    }
}
