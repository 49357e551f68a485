/*
 * Shows the selected player character through a camera whose viewport sits over the character
 * image rect. The camera renders only while the static drawing flag is set, the menu shows PLAY
 * and no scene is loading. When the static s_characterID changes, the model is rebuilt in front of
 * the camera. Each frame, Perlin noise drives the look and flip layers, a random pose plays now
 * and then, and the model spins.
 */
using UnityEngine;

public class GUIMainMenuPlayerCharacterRenderer : MonoBehaviour
{
    private const int CHARACTER_COUNT = 5;

    private const float Z_OFFSET = 3.5f;
    private const float Y_OFFSET = -3;
    private const float CAM_X_ROT = 30f;
    private const float CHARACTER_ROTATION_SPEED = 25f;
    private const float LOOK_ANIM_SPEED = 0.25f;
    private const float MIN_RANDOM_ANIM_TIME = 7f;
    private const float RANDOM_ANIM_TIME = 4f;

    /// <summary>
    /// Written by other code; a change makes the next Update rebuild the model.
    /// </summary>
    public static int s_characterID = 0;
    public static bool s_isDrawing = true;

    /// <summary>
    /// Id of the model currently built, compared against s_characterID each frame.
    /// </summary>
    private int m_charID = -1;

    private Camera m_charCam;
    private GameObject m_charModel;
    private Animator m_charModelAnim;
    private EAnim m_currAnim = EAnim.ride;
    /// <summary>
    /// Real time at which the next random pose may start.
    /// </summary>
    private float m_nextRandomAnimTime = -1;

    private void Start()
    {
        // Legacy shortcut for the Camera on this GameObject.
        m_charCam = camera;

        if (m_charCam == null)
        {
            Debug.LogError("GUIMainMenuPlayerCharacterRenderer: this script must be attached to the character camera!");
            Destroy(this);
        }

        m_charCam.transform.Rotate(Vector3.right * CAM_X_ROT);
        // Viewport values are normalized and inset by 4 px per side; y is flipped because viewport
        // origin is bottom-left while GUI rects start top-left.
        m_charCam.rect = new Rect(
            (MyConst.Rects.CHARACTER_IMAGE_RECT.xMin + 4) / MyConst.SCREEN_WIDTH,
            (MyConst.SCREEN_HEIGHT - MyConst.Rects.CHARACTER_IMAGE_RECT.yMax + 4) / MyConst.SCREEN_HEIGHT,
            (MyConst.Rects.CHARACTER_IMAGE_RECT.width - 8) / MyConst.SCREEN_WIDTH,
            (MyConst.Rects.CHARACTER_IMAGE_RECT.height - 8) / MyConst.SCREEN_HEIGHT);

        // First random pose comes 7 to 11 seconds after start.
        m_nextRandomAnimTime = Time.realtimeSinceStartup + MIN_RANDOM_ANIM_TIME +
            RANDOM_ANIM_TIME * UnityEngine.Random.value;
    }

    private void Update()
    {
        // Relies on GUIMainMenu.Instance already being set.
        m_charCam.enabled = s_isDrawing &&
            GUIMainMenu.CurrentWindowType == GUIWindowType.PLAY && !GUIMainMenu.Instance.IsLoadingScene;

        // Create new character model when needed.
        if (m_charModel == null || m_charID != s_characterID)
        {
            createCharacterModel();
        }

        // Play body flip and look animation.
        float lookNormTime = Mathf.PerlinNoise(1f, Time.realtimeSinceStartup * LOOK_ANIM_SPEED);
        float flipNormTime = 0.7f * Mathf.PerlinNoise(Time.realtimeSinceStartup * LOOK_ANIM_SPEED, 1f);

        m_charModelAnim.Play("Look Layer.look", 1, lookNormTime);
        m_charModelAnim.Play("Flip Layer.flip", 2, flipNormTime);

        // Animate random animations.
        if (m_currAnim != EAnim.ride)
        {
            // A pose is held until 2 s past its scheduled time and until the base layer is 90%
            // through, then ride resumes and the next pose is scheduled 7 to 11 s later.
            if (m_nextRandomAnimTime + 2 < Time.realtimeSinceStartup)
            {
                if (m_charModelAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                {
                    m_currAnim = EAnim.ride;

                    m_nextRandomAnimTime = Time.realtimeSinceStartup + MIN_RANDOM_ANIM_TIME +
                        RANDOM_ANIM_TIME * UnityEngine.Random.value;
                }
            }
        }
        else
        {
            if (m_nextRandomAnimTime < Time.realtimeSinceStartup)
            {
                // Picks from 1 to MAX − 1; when a skipped animation is drawn, the time is still
                // past, so another pick happens next frame.
                EAnim anim = (EAnim)UnityEngine.Random.Range(1, (int)EAnim.MAX);

                // Skip some animations.
                if (anim != EAnim.jump_goofy && anim != EAnim.jump_regular &&
                    anim != EAnim.look && anim != EAnim.flip)
                {
                    m_currAnim = anim;
                }
            }
        }

        // Set animation.
        m_charModelAnim.SetInteger("pose", (int)m_currAnim);

        // Animate rotation.
        m_charModel.transform.Rotate(Vector3.up * Time.deltaTime * CHARACTER_ROTATION_SPEED);
    }

    private void createCharacterModel()
    {
        // Undoes the camera pitch so the model is placed and aimed from a level camera, then
        // restores it below.
        m_charCam.transform.Rotate(-Vector3.right * CAM_X_ROT);

        Destroy(m_charModel);

        m_charID = s_characterID;
        m_charModel = UtilityPlayer.InstantiatePlayerModel(
            DatabaseHelper.GetModelResourcePath(m_charID), GUIMySettings.Quality, true);
        m_charModelAnim = m_charModel.GetComponent<Animator>();

        m_charModelAnim.applyRootMotion = false;
        m_charModel.transform.parent = transform.parent;
        // The model goes 3.5 units ahead of the camera, turns to face it, and then drops 3 units
        // along the camera's up axis.
        m_charModel.transform.position = transform.position + transform.forward * Z_OFFSET;
        m_charModel.transform.LookAt(transform.position);
        m_charModel.transform.position += transform.up * Y_OFFSET;

        m_charCam.transform.Rotate(Vector3.right * CAM_X_ROT);

        // Disable all shadows.
        Renderer[] characterRenderers = m_charModel.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < characterRenderers.Length; i++)
        {
            characterRenderers[i].castShadows = false;
            characterRenderers[i].receiveShadows = false;
        }
    }
}
