// Stands in for UnityEngine.AnimationCurve and Keyframe: a key-framed curve evaluated with Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        /// <summary>
        /// Only time, value and the two tangents are kept; Unity's Keyframe also has in and out
        /// weights and a weighted mode, and Evaluate below always interpolates unweighted.
        /// </summary>
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    /// <summary>Keys sorted by time; outside the keys the curve is clamped to the first/last value.</summary>
    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return m_keys.ToArray(); }
            set { m_keys = new List<Keyframe>(value ?? new Keyframe[0]); m_keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }

        public int length => m_keys.Count;
        public Keyframe this[int index] => m_keys[index];

        /// <summary>Adds a key with smooth tangents (the slope between its neighbours); -1 if a key has that time already.</summary>
        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i > 0 && i < m_keys.Count - 1)
            {
                Keyframe prev = m_keys[i - 1], next = m_keys[i + 1], k = m_keys[i];
                k.inTangent = k.outTangent = (next.value - prev.value) / (next.time - prev.time);
                m_keys[i] = k;
            }
            return i;
        }

        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_keys.Count && m_keys[i].time < key.time) i++;
            if (i < m_keys.Count && m_keys[i].time == key.time) return -1;
            m_keys.Insert(i, key);
            return i;
        }

        public float Evaluate(float time)
        {
            int n = m_keys.Count;
            if (n == 0) return 0f;
            if (time <= m_keys[0].time) return m_keys[0].value;
            if (time >= m_keys[n - 1].time) return m_keys[n - 1].value;
            int i = 1;
            while (m_keys[i].time < time) i++;
            Keyframe a = m_keys[i - 1], b = m_keys[i];
            float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }
}
