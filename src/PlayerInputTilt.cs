using UnityEngine;

/// <summary>
/// Steering by tilting the device: AxisX follows Input.acceleration.x away from the calibrated
/// tilt, full at a tilt that gets smaller as "tilt sensitivity" grows. The tilt the device is held
/// at when this control is made counts as straight ahead. The jump and grab buttons take the
/// bottom-right corner.
/// </summary>
public class PlayerInputTilt : PlayerInputSimpleDrawWithStdBtns
{
    private readonly float m_fullTilt;
    private float m_calibrationX;

    public PlayerInputTilt() : base(false)
    {
        m_fullTilt = Mathf.Lerp(0.5f, 0.1f, GUIMySettings.TiltSensitivity);
        SaveCurrentAsCalibration();
    }

    public override float AxisX { get { return Mathf.Clamp((Input.acceleration.x - m_calibrationX) / m_fullTilt, -1, 1); } }
    public override float AxisY { get { return 0; } }

    public override void SaveCurrentAsCalibration()
    {
        m_calibrationX = Input.acceleration.x;
    }
}
