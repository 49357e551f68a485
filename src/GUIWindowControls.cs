/*
 * Builds the controls screen: a GUIMyControls element moved by a GUI matrix so its lower edge
 * lines up with the home button's centre, plus that button leading back to the main menu.
 */
using UnityEngine;

public class GUIWindowControls : GUIMyWindowBase {

    public GUIWindowControls( GUIBase parent ) : base( parent ) {
        Rebuild();
    }

    public override void Rebuild() {
        base.Rebuild();

        // Cleared first so calling Rebuild again does not stack duplicate elements.
        ClearElements();

        Rect backButtonRect = new Rect( 77.5f, MyConst.SCREEN_HEIGHT - 95 - 10, 95, 95 );
        GUIMyControls controlsElement = new GUIMyControls();

        //move controls
        float xDelta = ( controlsElement.rect.xMin - 10 ) - 47.5f;
        // The translation shifts left by xDelta and down by yDelta. For example, xMin 200 gives
        // xDelta 142.5, so the left edge lands at 57.5 and the bottom at the back button's centre
        // height.
        float yDelta = backButtonRect.center.y - controlsElement.rect.yMax;
        Matrix4x4 guiMatrix = Matrix4x4.TRS( new Vector3( -xDelta, yDelta, 0 ), Quaternion.identity, Vector3.one );
        controlsElement.mGUIMatrix = guiMatrix;
        AddElement( controlsElement );

        //add back button
        AddElement( new GUIMyButton( backButtonRect, string.Empty, delegate() {
            GUIMainMenu.Instance.SetNextWindow( GUIWindowType.MAIN );
        }, true, "v3_btn_home" ) );
    }
}
