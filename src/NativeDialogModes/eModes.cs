/*
 * Native dialog display modes, numbered explicitly starting from zero.
 */
namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE=0,			//default (& applied when setting invalid one)
        FAST_APP_SWITCH_SHARE_DIALOG=1	//for ICS only
    }
}
