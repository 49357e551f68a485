/*
 * Provides a hidden in-game debug overlay that stays inactive until a key sequence is entered
 * within 90 seconds of Start. If the window passes, the object destroys itself and blocks
 * debugging for the rest of the run. Once unlocked, Update measures frames per second and polls
 * every registered GUIDebugCode each frame, runs the first one whose sequence completes, then
 * resets all of them. Captured log messages and command output are prepended to one shared string
 * that OnGUI draws in a scrollable label. The static fields allow only one live instance and let
 * other code ask whether logs are being captured.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIDebug : MonoBehaviour {

    #region static
    /// <summary>
    /// Seconds after Start during which the unlock sequence is accepted, measured in real time, so
    /// Time.timeScale does not stretch it.
    /// </summary>
    private const float DEBUG_ENABLE_TIME = 90f;
    private const float LINE_HEIGHT = 17f;

    /// <summary>
    /// True while the owning instance's log callback is registered; it is cleared when the unlock
    /// window expires and in OnDestroy.
    /// </summary>
    private static bool s_isListening = false;
    /// <summary>
    /// Unlock sequence: one release each of A, W, D and S, in that order, since GUIDebugCode maps
    /// its four digits to those keys.
    /// </summary>
    static private GUIDebugCode DEBUG_CODE = new GUIDebugCode(1, 1, 1, 1);
    /// <summary>
    /// The first instance to reach Start; any later instance destroys itself, so only one log
    /// callback and one overlay exist.
    /// </summary>
    static private GUIDebug s_currInstance = null;
    /// <summary>
    /// Set once the unlock window expires; from then on every new instance destroys itself in
    /// Start.
    /// </summary>
    static private bool s_isNoDebug = false;

    public static bool IsListening {
        get { return s_isListening; }
    }
    #endregion

    #region members
    private delegate void CodeCallback();

    private bool m_isDebugCodePassed = false;
    private int m_FPSCounter = 0;
    private int m_FPS = 0;
    /// <summary>
    /// GUIDebugCode does not override equality, so these keys compare by reference; both
    /// dictionaries share the same key objects, which lets Update look up the name of the code that
    /// fired.
    /// </summary>
    private Dictionary<GUIDebugCode, CodeCallback> m_codeList = new Dictionary<GUIDebugCode, CodeCallback>();
    private Dictionary<GUIDebugCode, string> m_codeNamesList = new Dictionary<GUIDebugCode, string>();

    private float m_startTime = -1;
    private Vector2 m_scrollPos = Vector2.zero;
    private GUIStyle m_textStyle;
    /// <summary>
    /// Real time at which the current one-second FPS window ends; the initial -1 makes the first
    /// unlocked frame open a window at once.
    /// </summary>
    private float m_FPSTime = -1;
    /// <summary>
    /// Newest-first text for the overlay; every writer prepends, so the latest entry is always at
    /// the top.
    /// </summary>
    private string m_debugLog = string.Empty;

    private bool m_disableCombineMeshes = false;

    private bool m_showLog = true;
    private bool m_isShowObjectsInClearScene = false;
    #endregion

    #region unity_callbacks
    void Start() {
        // ReferenceEquals tests the raw static reference and bypasses UnityEngine.Object's
        // overloaded ==, which treats a destroyed object as null.
        if (!s_isNoDebug && ReferenceEquals(s_currInstance, null)) {
            s_currInstance = this;
            m_textStyle = new GUIStyle();
            m_textStyle.wordWrap = true;
            m_textStyle.fontSize = 15;
            m_textStyle.normal.textColor = Color.red;
            m_startTime = Time.realtimeSinceStartup;

            // register logging
            Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));

            s_isListening = true;

            // register debug codes
            addCode(new GUIDebugCode(1, 0, 0, 1), new CodeCallback(code_showCommands), "showCommands");
            addCode(new GUIDebugCode(2, 1, 1, 8), new CodeCallback(code_toogleLog), "toogleLog");
            addCode(new GUIDebugCode(2, 2, 2, 2), new CodeCallback(code_printUrls), "printUrls");
            addCode(new GUIDebugCode(3, 1, 1, 7), new CodeCallback(code_printResolution), "printResolution");
            addCode(new GUIDebugCode(3, 3, 3, 3), new CodeCallback(code_toggleAntiAlias), "toggleAntiAlias");
            addCode(new GUIDebugCode(4, 1, 1, 6), new CodeCallback(code_useHalfResolution), "useHalfResolution");
            addCode(new GUIDebugCode(4, 4, 1, 1), new CodeCallback(code_showObjectsInClearScene), "showObjectsInClearScene");
            addCode(new GUIDebugCode(5, 5, 5, 5), new CodeCallback(code_printDPI), "printDPI");
            addCode(new GUIDebugCode(5, 1, 1, 5), new CodeCallback(code_useHalfResolutionFullscreen), "useHalfResolutionFullscreen");
            addCode(new GUIDebugCode(6, 1, 1, 4), new CodeCallback(code_goFullscreenLow), "goFullscreenLow");
            addCode(new GUIDebugCode(6, 6, 6, 6), new CodeCallback(code_rate), "rate");
            addCode(new GUIDebugCode(7, 1, 1, 3), new CodeCallback(code_goFullscreenMedium), "goFullscreenMedium");
            addCode(new GUIDebugCode(8, 1, 1, 2), new CodeCallback(code_goFullscreenHigh), "goFullscreenHigh");
            addCode(new GUIDebugCode(9, 1, 1, 1), new CodeCallback(code_combineMeshes), "combineMeshes");
            addCode(new GUIDebugCode(8, 8, 8, 8), new CodeCallback(code_printHasRated), "printHasRated");
            addCode(new GUIDebugCode(9, 9, 9, 9), new CodeCallback(code_resetHasRated), "resetHasRated");
        }
        else {
            // Either another instance already owns the overlay or an earlier unlock window has
            // expired.
            Destroy(gameObject);
        }
    }

    private void addCode(GUIDebugCode code, CodeCallback callback, string name) {
        m_codeList.Add(code, callback);
        m_codeNamesList.Add(code, name);
    }

    void Update() {
        if (!m_isDebugCodePassed) {
            handleEnterDebugCodeState();
        }
        else {
            // FPS count
            if (m_FPSTime <= Time.realtimeSinceStartup) {
                m_FPSTime = Time.realtimeSinceStartup + 1.0f;
                m_FPS = m_FPSCounter;
                m_FPSCounter = 1;
            }
            else {
                m_FPSCounter++;
            }

            // check debug codes
            foreach (KeyValuePair<GUIDebugCode, CodeCallback> pair in m_codeList) {
                if (pair.Key.Check()) {
                    pair.Value();
                    // Clearing every code after a hit stops partial progress on other codes from
                    // firing later.
                    resetCodes();
                    Debug.Log("exec: " + m_codeNamesList[pair.Key]);
                    break;
                }
            }
        }
    }

    private void resetCodes() {
        foreach (GUIDebugCode code in m_codeList.Keys) {
            code.Reset();
        }
    }

    void OnGUI() {
        if (m_isDebugCodePassed) {
            // A lower depth draws above other OnGUI content, so -9999 keeps the overlay on top.
            GUI.depth = -9999;

            string text = "DEBUG: " + m_FPS + " FPS" + "\t\t" + Screen.width + "x" + Screen.height + "\n";

            if (m_disableCombineMeshes) text += "- MESH COMBINING DISABLED\n";

            if (m_showLog) {
                // wrap log with scrollview
                text += m_debugLog;

                // get full log size including scroll area
                Rect screenLog = new Rect(Screen.width * 0.01f, Screen.height * 0.01f, Screen.width * 0.7f, Screen.height * 0.98f);
                // The content rect is 30 px narrower to leave room for the scrollbar, and its
                // height is the wrapped text height at that width. On a 1000x800 screen the view
                // is 700x784 at (10,8) and the content is 670 wide.
                Rect scrollLog = new Rect(screenLog);
                scrollLog.width -= 30;
                scrollLog.height = m_textStyle.CalcHeight(new GUIContent(text), scrollLog.width);
                Rect textLog = new Rect(scrollLog);

                // draw log
                m_scrollPos = GUI.BeginScrollView(screenLog, m_scrollPos, scrollLog);
                GUI.Label(textLog, text, m_textStyle);
                GUI.EndScrollView();
            }
            else {
                // With the log hidden, only the header line is drawn, in a fixed 300x25 rect.
                GUI.Label(new Rect(Screen.width * 0.01f, Screen.height * 0.01f, 300, 25), text, m_textStyle);
            }
        }
    }

    void OnLevelWasLoaded(int level) {
        if (m_disableCombineMeshes) {
            // Disabling first takes effect at once, while Destroy only removes the component at
            // the end of the frame.
            foreach (Object o in GameObject.FindObjectsOfType(typeof(CombineChildMeshes))) {
                if (o is CombineChildMeshes) {
                    ((CombineChildMeshes)o).enabled = false;
                    Destroy(o);
                }
            }
        }

        // The object listing runs only after code 4411 has been entered, and only on a scene named
        // "_LoadingScene".
        if (m_isShowObjectsInClearScene &&
            Application.loadedLevelName == "_LoadingScene") {
            StartCoroutine(printObjectCount());
        }
    }

    void OnDestroy() {
        // Only the owning instance unregisters, so duplicates destroyed in Start leave the live
        // callback and flag alone.
        if (ReferenceEquals(s_currInstance, this)) {
            Application.RegisterLogCallback(null);
            s_isListening = false;
        }
    }
    #endregion

    #region private_methods
    IEnumerator printObjectCount() {
        yield return new WaitForEndOfFrame();

        // Lists every loaded object of any UnityEngine.Object type as one block at the top of the
        // log.
        Object[] objects = GameObject.FindObjectsOfType(typeof(Object));
        string logString = "Objects Count: " + objects.Length;
        foreach (Object o in objects) {
            logString += "\n\t" + o;
        }
        m_debugLog = logString + "\n" + m_debugLog;
    }

    void handleEnterDebugCodeState() {
        // Within the window only the unlock code is polled; command codes are not checked until it
        // passes.
        if (m_startTime + DEBUG_ENABLE_TIME > Time.realtimeSinceStartup) {
            if (DEBUG_CODE.Check()) {
                m_isDebugCodePassed = true;

                // After the unlock the overlay survives scene loads, which OnLevelWasLoaded
                // depends on.
                DontDestroyOnLoad(gameObject);
            }
        }
        else {
            // Window expired: the object goes away, log capture stops, and s_isNoDebug makes later
            // instances destroy themselves too.
            Destroy(gameObject);
            Application.RegisterLogCallback(null);
            s_isListening = false;

            s_isNoDebug = true;
        }
    }

    private void HandleLog(string logString, string stackTrace, LogType type) {
        string colWrapperStart = "<b>" + type.ToString() + ":</b> ";
        string logline = colWrapperStart + logString;

        // do not add same entry
        if (!m_debugLog.StartsWith(logline)) {
            m_debugLog = logline + "\n" + m_debugLog;
        }
    }
    #endregion

    #region code_callbacks
    // **** 1001 ****
    private void code_showCommands() {
        string result = string.Empty;

        foreach (KeyValuePair<GUIDebugCode, string> pair in m_codeNamesList) {
            // Each line shows the digits in "a*b*c*d" form from GUIDebugCode.ToString, followed by
            // the name.
            result += "\n" + pair.Key + " " + pair.Value;
        }

        m_debugLog = result + "\n" + m_debugLog;
    }
    // **** 2118 ****
    private void code_toogleLog() {
        m_showLog = !m_showLog;
    }
    // **** 2222 ****
    private void code_printUrls() {
        // This goes through Unity's log, so HandleLog puts it into the overlay like any other
        // message.
        Debug.LogError("absoluteURL:" + Application.absoluteURL + "\nsrcValue:" + Application.srcValue);
    }
    // **** 3117 ****
    private void code_printResolution() {
        Resolution[] resolutions = Screen.resolutions;
        string text = resolutions.Length.ToString();
        foreach (Resolution res in resolutions) {
            text += "\n" + res.width + "x" + res.height;
        }
        m_debugLog = text + "\n" + m_debugLog;
    }
    // **** 3333 ****
    private void code_toggleAntiAlias() {
        // Any value other than 8, such as 2 or 4, switches to 8; only 8 switches back to 0.
        if (QualitySettings.antiAliasing == 8)
            QualitySettings.antiAliasing = 0;
        else
            QualitySettings.antiAliasing = 8;
    }
    // **** 4116 ****
    private void code_useHalfResolution() {
        // Halves the current size and stays windowed, so 1920x1080 becomes 960x540, and entering
        // the code again halves it again.
        Screen.SetResolution((int)(Screen.width * 0.5f), (int)(Screen.height * 0.5f), false);
    }
    // **** 4411 ****
    private void code_showObjectsInClearScene() {
        m_isShowObjectsInClearScene = true;
    }
    // **** 5115 ****
    private void code_useHalfResolutionFullscreen() {
        Screen.SetResolution((int)(Screen.width * 0.5f), (int)(Screen.height * 0.5f), true);
    }
    // **** 6114 ****
    private void code_goFullscreenLow() {
        int index = 0;
        Screen.SetResolution(Screen.resolutions[index].width, Screen.resolutions[index].height, true);
    }
    // **** 7113 ****
    private void code_goFullscreenMedium() {
        // Middle entry, rounded up: 5 entries give 4*0.5+0.5 = 2.5, which truncates to index 2,
        // and 4 entries give exactly 2.0.
        int index = (int)((Screen.resolutions.Length - 1) * 0.5f + 0.5f);
        Screen.SetResolution(Screen.resolutions[index].width, Screen.resolutions[index].height, true);
    }
    // **** 8112 ****
    private void code_goFullscreenHigh() {
        int index = Screen.resolutions.Length - 1;
        Screen.SetResolution(Screen.resolutions[index].width, Screen.resolutions[index].height, true);
    }
    // **** 9111 ****
    private void code_combineMeshes() {
        // Only scenes loaded after the toggle are affected, through OnLevelWasLoaded.
        this.m_disableCombineMeshes = !this.m_disableCombineMeshes;
    }
    // **** 5555 ****
    private void code_printDPI() {
        m_debugLog = "MyConst.DPI: " + MyConst.DPI + " Screen.DPI: " + Screen.dpi + "\n" +
                     m_debugLog;
    }
    // *** hasRated ***
    private void code_printHasRated() {
        m_debugLog = "HasRated == " + DB.GetBool(DBVars.HasRated) + "\n" +
                     m_debugLog;
    }
    private void code_resetHasRated() {
        DB.SetBool(DBVars.HasRated, false);
    }
    // *** rate ***
    private void code_rate() {
        UtilityPlatform.RateBtn();
    }
    #endregion
}
