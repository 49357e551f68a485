/*
 * Kills the player when it touches this surface, either at once or after a stretch of contact.
 * Every trigger and collision enter or stay event goes to collide. collide only reacts to root
 * objects tagged Player, and only while no replay is playing. With MAX_TOUCH_TIME above zero, the
 * first contact stores a start time, and FixedUpdate clears it once the grace timer runs out.
 */
using UnityEngine;

public class DeadlySurface : MonoBehaviour
{
    public const string DEATH_SOUND_PATH = "Sound/Misc/37215__Sample_Author__Ba_da_dum";

    public float COLLISION_REMOVE_TIME = 2f;

    public float MAX_TOUCH_TIME;

	public bool IS_DEATH_MESSAGE_SUPPRESSED;
	public bool IS_KICK_AWAY_FREEBORD;

    /// <summary>
    /// -1 means no contact is currently being timed.
    /// </summary>
    private float m_collisionTime = -1;
    private float m_collisionRemoveTimer = 0;

    private bool m_isPlayerKilled = false;

    public bool IsPlayerKilled
    {
        get { return m_isPlayerKilled; }
    }

	void OnTriggerEnter(Collider other)
	{
		collide(other.gameObject);
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		collide(collisionInfo.gameObject);
	}

    void OnTriggerStay(Collider other)
    {
        collide(other.gameObject);
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        collide(collisionInfo.gameObject);
    }

    void FixedUpdate()
    {
        if (m_collisionRemoveTimer != 0)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed physics step.
            m_collisionRemoveTimer -= Time.deltaTime;
            if (m_collisionRemoveTimer <= 0)
            {
                m_collisionTime = -1;
                m_collisionRemoveTimer = 0;
            }
        }
    }

    private void collide(GameObject pGo)
    {
        Transform rootTransform = pGo.transform.root;
        if (isPlayerColliding(rootTransform))
        {
            if (MAX_TOUCH_TIME <= 0)
            {
                kill(rootTransform);
            }
            else
            {
                // Each contact frame restarts the grace timer, so it only runs out after
                // COLLISION_REMOVE_TIME seconds without contact.
                m_collisionRemoveTimer = COLLISION_REMOVE_TIME;
                
                // play sound
                rootTransform.SendMessage("OnPlayerOffRoad");
            
                // is this the first collision with this surface?
                if (m_collisionTime == -1)
                {
                    m_collisionTime = Time.time;
                }
                else if (Time.time - m_collisionTime >= MAX_TOUCH_TIME)
                {
                    // Example: MAX_TOUCH_TIME 1.5 and first contact at t=10; a contact at t=11.6
                    // gives 1.6 >= 1.5 and kills. A break longer than 2 s resets the start time in
                    // between.
                    kill(rootTransform);
                }
            }
        }
    }

    private void kill(Transform pRootTransform)
    {
        m_isPlayerKilled = true;

        if (IS_DEATH_MESSAGE_SUPPRESSED)
        {
            pRootTransform.SendMessage("SuppressDeathMessage");
        }

        pRootTransform.SendMessage("OnPlayerCollisionDeadlySurface");

        // write quake sound to player
        Camera.main.audio.PlayOneShot((AudioClip) Resources.Load(DEATH_SOUND_PATH), 0.2f);

		// kick away freebord if necessary
		if (IS_KICK_AWAY_FREEBORD)
		{
			PlayerController playerController = pRootTransform.GetComponent<PlayerController>();
			if (playerController)
			{
				// kick freebord away
				GameObject deadPlayerFreebord = GameObject.FindWithTag("DeadPlayer");
				// The board is looked up on the object tagged DeadPlayer, not on the passed root.
				// It is pushed against the player's board up vector at 2.5 times its length.
				Transform deadPlayerBord = deadPlayerFreebord.transform.FindChild("Freebord");
				deadPlayerBord.rigidbody.velocity -= playerController.BordUpVector * 2.5f;
			}
			else
			{
				Debug.LogError("PlayerController not found!");
			}
		}
    }

    private bool isPlayerColliding(Transform pRootTransform)
    {
        // Contacts during replay playback never count.
        return !PlayerReplay.IsPlaying && pRootTransform.tag == "Player";
    }
}
