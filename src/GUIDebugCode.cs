/*
 * Tracks progress through one four-step keyboard sequence, where each digit is how many times a
 * fixed key must be released: A for step one, W for two, D for three, S for four. GUIDebug polls
 * Check once per frame. Each call examines only the current step, and releasing a different one of
 * those four keys sends progress back to the start.
 */
using UnityEngine;
public class GUIDebugCode {
    #region members
    /// <summary>
    /// A digit of 0 means that step needs no key.
    /// </summary>
    private int[] m_digits;

    // needed for 4 digit code checking
    private int m_correctDigits = 0;
    private int m_currTouchCount = 0;
    #endregion

    #region constructor
    public GUIDebugCode(int digit1, int digit2, int digit3, int digit4) {
        m_digits = new int[4];
        m_digits[0] = digit1;
        m_digits[1] = digit2;
        m_digits[2] = digit3;
        m_digits[3] = digit4;
    }
    #endregion

    #region methods
    public void Reset() {
        m_correctDigits = 0;
        m_currTouchCount = 0;
    }

    public override string ToString() {
        return m_digits[0] + "*" + m_digits[1] + "*" + m_digits[2] + "*" + m_digits[3];
    }

    public bool Check() {
        bool result = false;
        result |= CheckKeyboard();
        return result;
    }

    public bool CheckKeyboard() {
        // Completion is reported one call late: the call that finishes step four returns false,
        // and the next call returns true and resets. So 1,1,1,1 fires on the frame after S is
        // released.
        if (m_correctDigits == m_digits.Length) {
            Reset();
            return true;
        }

        for (int digitIndex = 0; digitIndex < m_digits.Length; ++digitIndex) {
            // Only the step equal to m_correctDigits is tested, and the method returns once a step
            // advances, so at most one step advances per call.
            if (m_correctDigits == digitIndex) {
                switch (digitIndex) {
                    case 0:
                        if (checkKey(KeyCode.A, m_digits[digitIndex], digitIndex + 1)) return false;
                        break;
                    case 1:
                        if (checkKey(KeyCode.W, m_digits[digitIndex], digitIndex + 1)) return false;
                        break;
                    case 2:
                        if (checkKey(KeyCode.D, m_digits[digitIndex], digitIndex + 1)) return false;
                        break;
                    case 3:
                        if (checkKey(KeyCode.S, m_digits[digitIndex], digitIndex + 1)) return false;
                        break;
                }
            }
        }
        return false;
    }

    private bool checkKey(KeyCode key, int targetDigit, int nextDigitIndexToCheck) {
        // if the digit we need to be is zero, then there is no hit needed for this task --> return true
        if (targetDigit == 0) {
            m_correctDigits = nextDigitIndexToCheck;
            m_currTouchCount = 0;
            return true;
        }

        // check if target digit is reached
        if (Input.GetKeyUp(key)) {
            m_currTouchCount++;
            // key hit count equals target digit
            if (m_currTouchCount == targetDigit) {
                m_correctDigits = nextDigitIndexToCheck;
                m_currTouchCount = 0;
                return true;
            }
        }
        else /* wrong button was hit */
            if (Input.GetKeyUp(KeyCode.W) && key != KeyCode.W ||
                Input.GetKeyUp(KeyCode.A) && key != KeyCode.A ||
                Input.GetKeyUp(KeyCode.D) && key != KeyCode.D ||
                Input.GetKeyUp(KeyCode.S) && key != KeyCode.S) {

                    m_correctDigits = 0;
                    m_currTouchCount = 0;
                }
        return false;
    }
    #endregion
}
