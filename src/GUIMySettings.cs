/*
 * Exposes game settings as static properties so any code can read or change them without an
 * instance. Most properties forward to DB under a DBVars key, with bools, floats, ints and the
 * control-mode enum each mapped to the matching typed call. The two volume setters also push the
 * new value to live audio so a change is heard at once. The split-screen player count is the one
 * value kept in a plain static field instead.
 */
using UnityEngine;

public class GUIMySettings 
{
	public static int ScreenResolution {
		get { return DB.GetInt(DBVars.ScreenResolution); }
		set { DB.SetInt(DBVars.ScreenResolution,value);}
	}
	public static int Quality {
		get { return DB.GetInt (DBVars.Quality); }
		set { DB.SetInt (DBVars.Quality, value); }
	}
	public static float Volume {
		get { return DB.GetFloat(DBVars.VolumeGeneral); }
		// Only assigning Volume updates AudioListener.volume; reading it returns the stored value
		// and leaves the listener untouched.
		set { DB.SetFloat(DBVars.VolumeGeneral,value); AudioListener.volume=value;}
	}
	public static float VolumeMusic {
		get { return DB.GetFloat(DBVars.VolumeMusic); }
		set { DB.SetFloat(DBVars.VolumeMusic,value); MusicPlayer.Instance.Volume=value;}
	}
	
	public static bool IsShadowsEnabled {
		get { return DB.GetBool(DBVars.IsShadowsEnabled); }
		set { DB.SetBool(DBVars.IsShadowsEnabled,value);}
	}
	public static ControlModeType ControlMode {
		// Kept as its int value; an int with no matching ControlModeType member still casts
		// without error.
		get { return (ControlModeType)DB.GetInt(DBVars.CtrlMode ); }
		set { DB.SetInt(DBVars.CtrlMode,(int)value);}
	}
	public static float TiltSensitivity {
		get { return DB.GetFloat(DBVars.CtrlTiltSensitivity); }
		set { DB.SetFloat(DBVars.CtrlTiltSensitivity,value);}
	}
	public static float JoystickControlSize {
		get { return DB.GetFloat(DBVars.CtrlSizeJoystick); }		
		set { DB.SetFloat(DBVars.CtrlSizeJoystick, value);}
	}
	public static float ButtonControlSize {
		get { return DB.GetFloat(DBVars.CtrlSizeButtons); }		
		set { DB.SetFloat(DBVars.CtrlSizeButtons, value);}
	}
	public static bool IsButtonControlOnRight {
		get { return DB.GetBool(DBVars.CtrlIsButtonsRight); }
		set { DB.SetBool(DBVars.CtrlIsButtonsRight,value);}
	}
	public static bool IsButtonControlSimple {
		get { return DB.GetBool(DBVars.CtrlIsButtonsSimple); }
		set { DB.SetBool(DBVars.CtrlIsButtonsSimple,value);}
	}
	public static bool IsJoystickControlOnRight {
		get { return DB.GetBool(DBVars.CtrlIsJoystickRight); }		
		set { DB.SetBool(DBVars.CtrlIsJoystickRight, value);}
	}
    public static bool IsAlwaysAccelerate {
        get { return DB.GetBool(DBVars.CtrlIsAlwaysAccelerate); }
        set { DB.SetBool(DBVars.CtrlIsAlwaysAccelerate, value);}
    }

    private static int m_splitScreenPlayerCount=0;
    public static int SplitScreenPlayerCount {
        get { return m_splitScreenPlayerCount; }
        set { m_splitScreenPlayerCount = value; }
    }
}
