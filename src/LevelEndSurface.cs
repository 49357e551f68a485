/*
 * Ends the level when the player touches this trigger or collider, unless the level has already
 * finished or failed. It puts the player controller into the LevelEnd state, passes it to the
 * level GUI and plays this object's audio source.
 */
using UnityEngine;

public class LevelEndSurface : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
		collision(other.gameObject);
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		collision(collisionInfo.gameObject);
	}

	private void collision(GameObject pGameObject)
	{
        // The tag is read from the root, so any child collider of the player counts.
        if (pGameObject.transform.root.tag == "Player")
        {
			// end level
			if (!GUILevelBase.InstanceLevelBase.IsLevelFinished && !GUILevelBase.InstanceLevelBase.IsLevelFailed)
			{
				PlayerController playerController = pGameObject.transform.root.GetComponent<PlayerController>();
				playerController.SetState(PlayerState.LevelEnd);
	            GUILevelBase.InstanceLevelBase.EndLevel(playerController);

                // only one time the audio should be played
                if (audio != null)
                {
					audio.Play();
                }
                else
                {
                    Debug.LogError("LevelEndSurface: owner game object has no sound source attached!");
                }
			}
        }
	}
}
