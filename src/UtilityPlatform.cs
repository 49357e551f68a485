using UnityEngine;
using System.Collections;

/// <summary>
/// For Unity3d-Platform-related static things, like opening URLs.
/// </summary>
public static class UtilityPlatform
{
    public static void RateBtn(){
        DB.SetBool(DBVars.HasRated, true);
        Application.OpenURL("http://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?onlyLatestVersion=true&type=Purple+Software&id=APP_STORE_ID_PLACEHOLDER");
    }

    public static void MoreGamesBtn(){
        Application.OpenURL("http://www.moregames.example/");
    }
    
    public static IEnumerator Quit()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Application.Quit();  
    }
    
    public static bool IsKeyboardSupported
    {
        get
        {
            bool kb;
            bool touch;
            GetSupportedInputDevices( out kb, out touch );
            return kb;
        }
    }

    public static void GetSupportedInputDevices( out bool o_isKeyboardSupported, out bool o_isTouchSupported )
    {
        o_isKeyboardSupported = false;
        o_isTouchSupported = false;

#if !(UNITY_ANDROID || UNITY_IPHONE || UNITY_WP8 || UNITY_BLACKBERRY)
            o_isKeyboardSupported = true;
#endif
        o_isTouchSupported = Input.multiTouchEnabled;

    }
}
