/*
 * Shows the running trick score, the latest trick name and a praise comment. Setting Score picks a
 * comment from the size of the jump. updateScore runs once per frame and counts the shown number
 * up in real time at 2500 points per second, with tick and sustained sounds. DrawActive pops the
 * score with a scale curve for 0.4 s after m_lastScoreReportTime and grows the comment with a
 * second curve, restoring GUI.matrix afterwards.
 */
using UnityEngine;

public class GUIMyTrickScore : GUIMyElement
{
	private const float BLINK_TIME = 0.4f;
	private const float SCORE_COUNTER_SPEED = 2500;
	private const float COMMENT_TIME = 2f;
	
	private int m_commentIndex = -1;
	/// <summary>
	/// Indexed by getScoreCommentIndex, from 0 for the smallest qualifying jump up to 7.
	/// </summary>
	private string[] m_comments = new string[]
		{
				"Good",
				"Great",
				"Impressive",
				"Awesome",
				"Outstanding",
				"Incredible",
				"Masterful",
				"Better than Chuck Norris"
		};


	/// <summary>
	/// Starts far in the past so no pop plays before the first report.
	/// </summary>
	public float m_lastScoreReportTime = -100;
	
	public string m_latestTrick;
	
	public Rect m_trickNameRect = MyConst.Rects.TRICK_NAME;
	public Rect m_commentRect = MyConst.MF_POPUP_SMALL_RECT;
	
	private int m_oldScore;
	private int m_score;
	private float m_lastCommentTime;
	private bool m_isFirstFrame = true;

	private AudioSource m_soundSourceScoreHard;
	private AudioSource m_soundSource;	
	private float m_lastScoreCountSoundTime;

	// for slow motion: the shown score counts up in real time
	private int m_showScore;
	private float m_lastRealTime;
	private float m_realDeltaTime;
	private int m_updateOnceFrameCount;
	private AnimationCurve m_scoreScaleCurve;
	private AnimationCurve m_commentScaleCurve;

	public GUIMyTrickScore (AudioSource pSoundSourceScoreHard, AudioSource pSoundSource): base (MyConst.Rects.SCORE, string.Empty, true)
	{		
		m_soundSourceScoreHard = pSoundSourceScoreHard;
		m_soundSource = pSoundSource;
		m_scoreScaleCurve = new AnimationCurve();
		m_scoreScaleCurve.AddKey(0f, 1);
		// The score scale peaks at 3.5 at 0.08 s, undershoots to 0.85, and settles at 1 at 0.4 s,
		// matching BLINK_TIME.
		m_scoreScaleCurve.AddKey(0.08f, 3.5f);
		m_scoreScaleCurve.AddKey(0.32f, 0.85f);
		m_scoreScaleCurve.AddKey(0.4f, 1);

		m_commentScaleCurve = new AnimationCurve();
		m_commentScaleCurve.AddKey(0f, 0f);
		m_commentScaleCurve.AddKey(0.25f, 2);
		m_commentScaleCurve.AddKey(0.6f, 1.1f);
		m_commentScaleCurve.AddKey(2, 1);
	}
	
	public int Score 
	{
		get
		{
			return m_score;
		}
		set
		{
			m_oldScore = m_score;
			m_score = value;
			if (m_oldScore != m_score) 
			{
				int commentIndex = getScoreCommentIndex ();
				if (commentIndex != -1) 
				{
					// Only a higher comment replaces one already showing. After it expires,
					// DrawActive resets the index to -1 so any comment can show again.
					if (m_commentIndex < commentIndex) 
					{
						m_commentIndex = commentIndex;
						m_lastCommentTime = Time.realtimeSinceStartup;
					}
				}
			}
		}
	}
	public override void DrawActive (GUIMyISoundHandler pSound)
	{
		updateScore ();

		if (m_isFirstFrame) 
		{
			m_isFirstFrame = false;
			// to preload in director editor
			GUI.Label (rect, " ", "v3_trick_name");
			GUI.Label (rect, " ", "v3_trick_score_highlighted");
			GUI.Label (rect, " ", "v3_trick_score");
			GUI.Label (rect, " ", "v3_trick_comment");
		}
						
		// display trick name
		if (m_latestTrick != null) {
			GUI.Label (m_trickNameRect, m_latestTrick, "v3_trick_name");
		}
						
		// display score by scaling the container
		Matrix4x4 originalMatrix = GUI.matrix;

		if ((m_lastScoreReportTime + BLINK_TIME) > Time.realtimeSinceStartup) 
		{
			float scoreScale = m_scoreScaleCurve.Evaluate (Time.realtimeSinceStartup - m_lastScoreReportTime);
			// Scales about the bottom centre of the score rect, so the score grows upward and
			// sideways from there; T*S*T⁻¹ applies the scale around that pivot.
			Matrix4x4 scoreT = Matrix4x4.TRS (new Vector3 (rect.center.x, rect.yMax, 0), Quaternion.identity, Vector3.one);
			Matrix4x4 scoreMatrix = scoreT * Matrix4x4.TRS (Vector3.zero, Quaternion.identity, Vector3.one * scoreScale) * scoreT.inverse;
			GUI.matrix = GUI.matrix * scoreMatrix;
		}
		if (m_showScore != 0)
		{
			GUI.Label (rect, m_showScore.ToString (), (m_showScore != m_score) ? "v3_trick_score_highlighted" : "v3_trick_score");
		}

		if (m_commentIndex != -1) 
		{
			if ((Time.realtimeSinceStartup - m_lastCommentTime) < COMMENT_TIME) {
				// Lower comments age faster and vanish sooner. Index 0 adds 0.7 of the frame time
				// each frame, so at normal time scale it lasts about 2/1.7 ≈ 1.2 s, while index 7
				// lasts the full 2 s.
				m_lastCommentTime -= Time.deltaTime * (7 - m_commentIndex) * 0.1f;

				// The final size is the curve times (index+10)/17, so index 7 reaches full size
				// and index 0 about 0.59 of it.
				float commentScale = m_commentScaleCurve.Evaluate (Time.realtimeSinceStartup - m_lastCommentTime) * (m_commentIndex + 10) / 17f;
				Matrix4x4 commentT = Matrix4x4.TRS (new Vector3 (m_commentRect.center.x, m_commentRect.center.y, 0), Quaternion.identity, Vector3.one);
				Matrix4x4 commentMatrix = commentT * Matrix4x4.TRS (Vector3.zero, Quaternion.identity, Vector3.one * commentScale) * commentT.inverse;
				// Built on the original matrix so the score pop does not also scale the comment.
				GUI.matrix = originalMatrix * commentMatrix;

				GUI.Label (m_commentRect, m_comments [m_commentIndex], "v3_trick_comment");
			} else {
				m_commentIndex = -1;
			}
		}

		GUI.matrix = originalMatrix; 
	}
	
	private void updateScore ()
	{
		// DrawActive can run more than once a frame (one call per GUI event), so counting happens
		// only once per frame.
		if (m_updateOnceFrameCount == Time.frameCount) 
		{
			return;
		}
		m_updateOnceFrameCount = Time.frameCount;
		
		m_realDeltaTime = Time.realtimeSinceStartup - m_lastRealTime;
		// The clamp stops a long pause from jumping the counter in one step.
		m_realDeltaTime = Mathf.Min (m_realDeltaTime, Time.maximumDeltaTime);
		m_lastRealTime = Time.realtimeSinceStartup;

		// Snaps when the next step would reach or pass the target; for example, a 0.02 s frame
		// gives a 50-point step. It also snaps down if the score dropped.
		if (m_showScore + (int)(SCORE_COUNTER_SPEED * m_realDeltaTime) >= m_score) {
			m_showScore = m_score;
			if(m_soundSourceScoreHard.isPlaying)
			{
				if(m_soundSourceScoreHard.volume == 0)
				{
					m_soundSourceScoreHard.Stop();
				}
				else
				{
					// Once caught up, the sustained sound fades from 0.4 by 0.15 per second since
					// the last tick, and it is stopped on a frame when its volume reads zero.
					m_soundSourceScoreHard.volume = 0.4f + (m_lastScoreCountSoundTime - Time.realtimeSinceStartup) * 0.15f;
				}
			}
		} else {
			m_showScore += (int)(SCORE_COUNTER_SPEED * m_realDeltaTime);
			if(m_lastScoreCountSoundTime + 0.04f < Time.realtimeSinceStartup)
			{
				m_soundSource.PlayOneShot(MyConst.Sounds.SCORE, 0.085f);
				m_lastScoreCountSoundTime = Time.realtimeSinceStartup;
			}

			// The sustained sound starts at 0.25 volume when the shown score trails by more than
			// 2500.
			if(m_showScore + 2500 < m_score && !m_soundSourceScoreHard.isPlaying)
			{
				m_soundSourceScoreHard.clip = MyConst.Sounds.SCORE_HARD;
				m_soundSourceScoreHard.Play();
				m_soundSourceScoreHard.volume = 0.25f;
			}
		}
	}

	private int getScoreCommentIndex ()
	{
		// Jumps under 1000, including drops, give no comment; for example, a jump of 4000 gives 2,
		// "Impressive".
		int diff = m_score - m_oldScore;
		if (diff < 1000) 
		{
			return -1;
		}
		else if (diff < 2000) 
		{
			return 0;
		}
		else if (diff < 3500) 
		{
			return 1;
		}
		else if (diff < 5500) 
		{
			return 2;
		}
		else if (diff < 8000) 
		{
			return 3;
		}
		else if (diff < 11000) 
		{
			return 4;
		}
		else if (diff < 14500) 
		{
			return 5;
		}
		else if (diff < 18000) 
		{
			return 6;
		}
		else
		{
			return 7;
		}

	}

}
