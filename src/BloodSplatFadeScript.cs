/*
 * Keeps a splat opaque for the first fadeStart share of lifeTime, then fades its alpha linearly
 * from its starting value and destroys it.
 */
using UnityEngine;

public class BloodSplatFadeScript : MonoBehaviour {

		private float startTime;
		public float fadeStart = 0.5f;
		public float lifeTime = 3.0f;
		private float startAlpha = 1.0f;

		void Start () {
			startTime = Time.time;
			startAlpha = renderer.material.color.a;
		}

		// Update is called once per frame
		void Update () {
			if(startTime + lifeTime < Time.time) { // destroy gameobject
				Destroy(gameObject);
			}
			else if(startTime + lifeTime*fadeStart < Time.time) { // fade out
				// With the defaults lifeTime 3 and fadeStart 0.5, fading runs from 1.5s to 3s and
				// f rises from 0 to 1.
				float f = (Time.time - (startTime + lifeTime*fadeStart)) / (lifeTime*(1-fadeStart));
				Color col = renderer.material.color;
				col.a = startAlpha*(1-f);
				renderer.material.color = col;
			}

		}
}
