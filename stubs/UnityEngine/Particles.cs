// Stands in for UnityEngine's legacy particles as plain state: emitter settings and a particle count, nothing simulated.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool enabled = true;
        public float minSize = 0.1f, maxSize = 0.1f;
        public float minEmission = 50f, maxEmission = 50f;
        public Vector3 worldVelocity, localVelocity, rndVelocity;

        public int particleCount { get; private set; }

        /// <summary>Adds the mean of minEmission and maxEmission particles.</summary>
        public void Emit() { particleCount += Mathf.RoundToInt((minEmission + maxEmission) * 0.5f); }
    }

    public class ParticleRenderer : Renderer
    {
    }
}
