/*
 * Makes the rigidbodies under this object float once they drop below the water surface. Start
 * reads the height of the object tagged "Water" and caches the child rigidbodies, or removes this
 * component if there is no such object. Each frame, every submerged body is pushed up and given
 * drag 10, and every body above the surface gets drag 0. The first body to go under creates one
 * splash and plays one sound, and both flags stay set for the rest of the component's life.
 */
using System;
using UnityEngine;

public class PlayerDeadWaterDriftManager : MonoBehaviour
{
    /// <summary>
    /// Multiplier on the upward force, applied together with depth and body mass.
    /// </summary>
    private float LIFT = 20f;
    
	public AudioClip WaterSplashSounds;
    private float m_waterHight;
    private Rigidbody[] m_bodies = new Rigidbody[0];
    private bool m_isSoundPlayed;
    private bool m_splashDone;

    private void Start()
    {
        GameObject waterObject = GameObject.FindWithTag("Water");
        if(waterObject)
        {
            m_waterHight = waterObject.transform.position.y;
            m_bodies = this.GetComponentsInChildren<Rigidbody>();
        }
        else
        {
            Destroy(this);
        }
    }
    
    private void Update()
    {        
        foreach(Rigidbody body in m_bodies)
        {
            if(body == null) continue;
            if(body.position.y < m_waterHight)
            {
                // Deeper bodies get more lift, with a floor just under the surface: 3 units down
                // gives 3, and 0.2 down gives 0.75.
                float magnitude = Mathf.Max(0.75f, Mathf.Abs(body.position.y - m_waterHight));
                if(!m_splashDone)
                {
                    GameObject splash = (GameObject)Instantiate(Resources.Load("Prefabs/WaterSplash"), body.position, Quaternion.identity);
                    splash.transform.position -= Vector3.up * 2f;

                    // Vertical speed (its size) times 0.05, held between 1 and 10, scales the
                    // splash's emission counts and particle velocity.
                    float emitterForce = Mathf.Clamp(Mathf.Abs(body.velocity.y * 0.05f), 1f, 10f);
                    splash.particleEmitter.minEmission *= emitterForce;
                    splash.particleEmitter.maxEmission *= emitterForce;
                    splash.particleEmitter.localVelocity *= emitterForce;
                    m_splashDone = true;
                }

                if(!m_isSoundPlayed)
                {
                    m_isSoundPlayed = true;
                    // The volume is vertical speed times 0.05, held between 0 and 1, so a speed of
                    // -10 plays at 0.5. The parent object must carry the audio component.
                    this.transform.parent.audio.PlayOneShot(WaterSplashSounds, Mathf.Clamp(Mathf.Abs(body.velocity.y * 0.05f),0f, 1f));
                }

                // Lift scales with mass, so light and heavy parts rise alike, and the random term
                // makes the body bob.
                body.AddForce(magnitude * Vector3.up * LIFT * body.mass + UnityEngine.Random.insideUnitSphere*body.mass);
                body.drag = 10;
            }
            else
            {
                body.drag = 0;
            }
        }
    }
}
