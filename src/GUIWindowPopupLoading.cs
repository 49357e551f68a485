/*
 * Shows a "loading" box with an icon that spins around its own center. Update rebuilds a rotation
 * matrix from real time at 400 degrees per second. Draw applies that matrix to GUI.matrix only
 * while the icon draws, then restores the saved matrix so nothing else is rotated.
 */
using UnityEngine;

public class GUIWindowPopupLoading : GUIMyWindowPopupBase
{
    private Vector3 m_loadingRectCenter;
    private Matrix4x4 m_guiMatrix;
    private GUIMyIcon m_loadingIcon;

    public GUIWindowPopupLoading(GUIMyISoundHandler p_sound) : base(p_sound)
    {
        AddElement(new GUIMyBoxWithHeading(MyConst.Rects.POPUP_LOADING_RECT, "loading", GUIMyBoxWithHeading.Size.SMALL));

        Rect lRect = new Rect(MyConst.Rects.POPUP_LOADING_RECT);

        lRect.xMin = lRect.center.x - 47.5f;
        // Centers the icon vertically between yMin+25 and yMax-95; for yMin 0 and yMax 200 the
        // icon spans 65 to 160.
        lRect.yMin = (lRect.yMin + 25f + lRect.yMax - 95) * 0.5f;
        lRect.width = 95f;
        lRect.height = 95f;

        m_loadingRectCenter = new Vector3(lRect.center.x, lRect.center.y, 0f);
        m_loadingIcon = new GUIMyIcon(lRect, MyConst.Textures.LOADING);

        UpdateMatrix();
    }

    public override void Update()
    {
        base.Update();

        UpdateMatrix();
    }

    public override void Draw()
    {
        base.Draw();

        Matrix4x4 lSavedMatrix = GUI.matrix;
        GUI.matrix *= m_guiMatrix;

        m_loadingIcon.Draw(m_sound);

        GUI.matrix = lSavedMatrix;
    }

    private void UpdateMatrix()
    {
        // Translate to the center, rotate, then translate back, so the rotation pivots on the icon
        // center.
        m_guiMatrix = Matrix4x4.TRS(m_loadingRectCenter, Quaternion.identity, Vector3.one);
        m_guiMatrix *= Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(Vector3.forward * Time.realtimeSinceStartup * 400f), Vector3.one);
        m_guiMatrix *= Matrix4x4.TRS(-m_loadingRectCenter, Quaternion.identity, Vector3.one);
    }
}
