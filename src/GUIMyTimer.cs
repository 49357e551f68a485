/*
 * Box that shows a formatted time, with a GUI style that follows TimerState.
 */
using UnityEngine;


public class GUIMyTimer : GUIMyBox
{
	private State m_state = State.NORMAL;
	public enum State
	{
		RED,
		YELLOW,
		NORMAL,
		FINISHED,
		TIME_OUT
	}
	
	public GUIMyTimer(Rect rect, float currTime) : base(rect, UtilityGUI.FormatTimeString(currTime))
	{
        // The style comes from m_state, which is NORMAL at construction.
        this.style = this.getStyle();
	}
	
	public State TimerState
	{
		get
		{
			return m_state;
		}
		set
		{
			m_state = value;
            this.style = getStyle();
		}
	}
	
	public void SetTime(float currTime)
	{
        this.text = UtilityGUI.FormatTimeString(currTime);
	}
	
	/// <summary>
	/// NORMAL, and any value without its own case, uses "v3_timer".
	/// </summary>
	private string getStyle()
	{
		switch(m_state)
		{
		case State.RED:
			return "v3_timer_red";
		case State.YELLOW:
			return "v3_timer_yellow";
		case State.FINISHED:
			return "v3_timer_finished";
		case State.TIME_OUT:
			return "v3_timer_timeout";
		default:
			return "v3_timer";
		}
	}
}
