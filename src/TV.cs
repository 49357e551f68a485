/*
 * Controls what the attached renderer shows by swapping its shared material between three kinds of
 * clip. Start loads textures TV/0, TV/1 and onward until one is missing, wraps each in a picture
 * clip and starts noise. Update runs 2.5 s of noise, then shows each picture for 3.25 s in turn.
 * Noise returns only after the last picture. A level preview overrides this until HideLevelPreview
 * brings the noise back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shows noise, idle pictures or a level preview on the attached renderer.
/// </summary>
public class TV : MonoBehaviour
{
    /// <summary>
    /// Non-null while a level preview is shown; Update checks it before anything else.
    /// </summary>
    private TVClip mLevelClip;
    private TVClip mNoise;

    private TVClip[] mIdleClips;
    /// <summary>
    /// Index of the picture being shown or shown next; it wraps to 0 after the last.
    /// </summary>
    private int      mCurrIdleClipIndex;

    private Renderer mRenderer;

	void Start ()
    {
        mRenderer = renderer;

        if (mRenderer == null)
        {
            Debug.LogError("TV has no renderer attached!");
            Destroy(this);
            return;
        }

        mNoise = new TVNoiseClip();

        int counter = 0;
        List<Texture2D> textures = new List<Texture2D>();
        // Loading stops at the first missing number, so a gap in the numbering hides all later
        // textures.
        Texture2D texture = (Texture2D) Resources.Load("TV/" + counter);
        // load
        while (texture != null)
        {
            textures.Add(texture);
            counter++;
            texture = (Texture2D)Resources.Load("TV/" + counter);
        }

        mIdleClips = new TVClip[textures.Count];
        for (int i = 0; i < textures.Count; i++)
        {
            // Only the last picture is followed by noise. With three pictures the loop runs noise,
            // 0, 1, 2, noise, 0 and so on.
            mIdleClips[i] = new PictureClip(textures[i], i == textures.Count-1); // last picture no noise
        }

        StartNoise();
	}

    /// <summary>
    /// update texture
    /// </summary>
    void Update()
    {
        if (mLevelClip != null)
        {
            // The preview material is set each frame, and its GetCurrent changes the texture on
            // its own timer.
            mRenderer.sharedMaterial = mLevelClip.GetCurrent();
        }
        else // idle
        {
            // The noise phase is recognized by material identity. GetCurrent also sets a new
            // random offset on that same material, so the noise on screen moves every frame.
            if (mRenderer.sharedMaterial == mNoise.GetCurrent())
            {
                if (mNoise.IsDone)
                {
                    StartIdle();
                }
            }
            else // idle clip shown
            {
                if (mIdleClips[mCurrIdleClipIndex].IsDone)
                {
                    // Read before Stop and before the index moves, because the flag belongs to the
                    // picture that just ended.
                    bool isNoise = mIdleClips[mCurrIdleClipIndex].IsFollowedByNoise();
                    mIdleClips[mCurrIdleClipIndex].Stop();

                    // next clip
                    mCurrIdleClipIndex++;
                    if (mCurrIdleClipIndex >= mIdleClips.Length)
                    {
                        mCurrIdleClipIndex = 0;
                    }

                    if (isNoise)
                    {
                        StartNoise();
                    }
                    else
                    {
                        StartIdle();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows level preview until 'HideLevelPreview' is called.
    /// Then only noise is shown again.
    /// </summary>
    /// <param name="p_levelName"></param>
    /// <param name="p_isBuiltIn"></param>
    public void ShowLevelPreview(string p_levelName, bool p_isBuiltIn)
    {
        // Update shows the preview from the next frame on; the idle index keeps its value for
        // later.
        mLevelClip = new LevelClip(p_levelName, p_isBuiltIn);
    }

    /// <summary>
    /// Hides level preview.
    /// Shows noise instead.
    /// </summary>
    public void HideLevelPreview()
    {
        if (mLevelClip != null)
        {
            mLevelClip.Stop();
        }
        mLevelClip = null;
        // After hiding, Update sees the noise material and resumes pictures at the stored index
        // once 2.5 s have passed.
        mNoise.Start();
        mRenderer.sharedMaterial = mNoise.GetCurrent();
    }

    private void StartNoise()
    {
        mNoise.Start();
        mRenderer.sharedMaterial = mNoise.GetCurrent();
    }

    private void StartIdle()
    {
        mIdleClips[mCurrIdleClipIndex].Start();
        mRenderer.sharedMaterial = mIdleClips[mCurrIdleClipIndex].GetCurrent();
    }

    /// <summary>
    /// Represents noise or pictures or level preview.
    /// </summary>
    private abstract class TVClip
    {
        /// <summary>
        /// Update polls this to decide when to move on; LevelClip never reports done.
        /// </summary>
        public abstract bool IsDone { get; }

        public abstract void Start();
        public abstract void Stop();

        public abstract Material GetCurrent();

        /// <summary>
        /// Clips are followed by noise unless they override this, as PictureClip does.
        /// </summary>
        public virtual bool IsFollowedByNoise()
        {
            return true;
        }
    }

    /// <summary>
    /// Noise.
    /// </summary>
    private class TVNoiseClip : TVClip
    {
        Material mNoiseMat;

        float mStartTime;

        public override bool IsDone
        {
            get 
            {
                // Real time is used, so the noise length does not depend on Time.timeScale.
                return Time.realtimeSinceStartup - mStartTime > 2.5f;
            }
        }

        public override void Start()
        {
            mStartTime = Time.realtimeSinceStartup;
        }

        public override void Stop() {  }

        public override Material GetCurrent()
        {
            if (mNoiseMat == null)
            {
                // Created on first use as a copy of the Materials/Noise resource, so offset
                // changes do not touch the asset.
                mNoiseMat = (Material)Instantiate(Resources.Load("Materials/Noise"));
            }
            mNoiseMat.mainTextureOffset = UnityEngine.Random.insideUnitCircle;
            return mNoiseMat;
        }
    }

    /// <summary>
    /// Picture.
    /// </summary>
    private class PictureClip : TVClip
    {
        protected const float IMAGE_TIME = 3.25f;

        private Material m_mat;
        private bool m_isFollowedByNoise;
        private float m_startTime = -1f;

        public PictureClip(Texture2D pTexture, bool pIsFollowedByNoise)
        {
            m_mat = new Material(Shader.Find("Unlit/Texture"));
            m_mat.mainTexture = pTexture;
            m_isFollowedByNoise = pIsFollowedByNoise;
        }

        public override void Start()
        {
            m_startTime = Time.realtimeSinceStartup;
        }

        public override void Stop() { }

        public override Material GetCurrent()
        {
            return m_mat;
        }

        public override bool IsDone
        {
            get 
            {
                // Example: started at real time 10.0, the picture is done once real time passes
                // 13.25.
                return m_startTime + IMAGE_TIME < Time.realtimeSinceStartup;
            }
        }

        public override bool IsFollowedByNoise()
        {
            return m_isFollowedByNoise;
        }
    }

    /// <summary>
    /// Choosen levels.
    /// </summary>
    private class LevelClip : TVClip
    {
        protected const float IMAGE_TIME = 2.25f;

        private Texture2D[] m_previews;
        private Material m_mat;
        public int m_currIndex = 0;
        /// <summary>
        /// Starting at 0 makes the first GetCurrent call set a texture at once.
        /// </summary>
        protected float m_nextTextTime = 0;

        public LevelClip(string p_levelName, bool p_isBuiltIn)
        {
            m_mat = new Material(Shader.Find("Unlit/Texture"));

            List<Texture2D> previews = new List<Texture2D>();
            // The array holds one texture, the cached preview for the level name.
            previews.Add(GUIMyLevelPreviewTextures.GetCached(p_levelName));
            m_previews = previews.ToArray();
        }

        public override bool IsDone
        {
            // Never done, so the preview stays until HideLevelPreview.
            get { return false; }
        }

        public override void Start() { }

        /// <summary>
        /// Destroys the material made in the constructor, so the clip must not be drawn after this.
        /// </summary>
        public override void Stop() { Destroy(m_mat); }

        public override Material GetCurrent()
        {
            // no update
            if (m_previews.Length > 0)
            {
                if (m_nextTextTime < Time.realtimeSinceStartup)
                {
                    m_nextTextTime = Time.realtimeSinceStartup + IMAGE_TIME;
                    // The index moves before it is used. With the single preview it goes from 0 to
                    // 1 and wraps back to 0, so that preview is shown every 2.25 s.
                    m_currIndex++;
                    if (m_currIndex >= m_previews.Length)
                    {
                        m_currIndex = 0;
                    }

                    // update
                    m_mat.mainTexture = m_previews[m_currIndex];
                }
            }

            return m_mat;
        }
    }
}
