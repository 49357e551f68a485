/*
 * Keeps this object at a fixed height above a followed transform. It removes the object at LEVEL_0
 * quality or when no player is set. When the player is gone, Update follows the hips bone of the
 * object tagged DeadPlayer. If that is missing too, it parks at the last known position.
 */
using UnityEngine;

public class SnowParticleSystem : MonoBehaviour
{
    public Transform Player;
    public float Y_OFFSET = 100;

    private Vector3 m_lastPlayerPos = Vector3.zero;

    void Start()
    {
        if (Player == null)
        {
            Debug.LogError("Player is not set!");
            Destroy(gameObject);
        }
        else if (GUIMySettings.Quality == MyConst.Quality.LEVEL_0)
        {
            Destroy(gameObject);
        }
    }

	// Update is called once per frame
    void Update()
    {
        if (Player == null)
        {
            GameObject deadPlayer = GameObject.FindGameObjectWithTag("DeadPlayer");
            if (deadPlayer != null)
            {
                Player = PlayerAnimationHelper.GetHipsBone(deadPlayer);
            }
            else
            {
                // set last position - do not follow the player any more
                transform.position = m_lastPlayerPos + Y_OFFSET * Vector3.up;
                // Removing only this component stops the following but leaves the object where it
                // was just placed.
                Destroy(this);
                return;
            }
        }

        m_lastPlayerPos = Player.position;
        Vector3 variant = Player.forward;
        variant.y = 0;
        variant.Normalize();
        transform.position = m_lastPlayerPos + Y_OFFSET*Vector3.up;
    }
}
