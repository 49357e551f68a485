// Stands in for UnityEngine's animation components as plain state: Animator parameters and states,
// legacy Animation with its clips and states. Nothing moves bones.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public WrapMode wrapMode;
        public float length => clip != null ? clip.length : 0f;
    }

    /// <summary>Legacy animation: Play marks a clip as playing until its length has passed (or forever when looping).</summary>
    public class Animation : Behaviour
    {
        [SerializeField] AnimationState[] m_states = new AnimationState[0];
        AnimationState m_playing;
        float m_playStart;

        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationState this[string name] => Array.Find(m_states, s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            var states = new List<AnimationState>(m_states);
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = wrapMode });
            m_states = states.ToArray();
        }

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation)
        {
            AnimationState s = this[animation] ?? (clip != null && clip.name == animation ? new AnimationState { name = animation, clip = clip } : null);
            if (s == null) return false;
            m_playing = s;
            m_playStart = Time.time;
            return true;
        }

        public void Stop() { m_playing = null; }

        public bool isPlaying
        {
            get
            {
                if (m_playing == null) return false;
                WrapMode mode = m_playing.wrapMode != WrapMode.Default ? m_playing.wrapMode : wrapMode;
                return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever
                    || Time.time - m_playStart < m_playing.length;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>Whole loops done plus the fraction of the current one (states last one second here).</summary>
        public float normalizedTime { get; internal set; }
    }

    /// <summary>Parameters keep the values set; Play starts a layer's state, whose normalized time runs at 1 per second.</summary>
    public class Animator : Behaviour
    {
        sealed class State
        {
            public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
            public readonly Dictionary<int, (float startNorm, float startTime)> Layers = new Dictionary<int, (float, float)>();
        }

        // Runtime state per instance, so copies made by Instantiate start fresh.
        static readonly ConditionalWeakTable<Animator, State> s_state = new ConditionalWeakTable<Animator, State>();
        State S => s_state.GetOrCreateValue(this);

        public bool applyRootMotion;

        public void SetInteger(string name, int value) { S.Params[name] = value; }
        public void SetFloat(string name, float value) { S.Params[name] = value; }
        public void SetBool(string name, bool value) { S.Params[name] = value; }
        public int GetInteger(string name) => S.Params.TryGetValue(name, out object v) && v is int i ? i : 0;
        public float GetFloat(string name) => S.Params.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public bool GetBool(string name) => S.Params.TryGetValue(name, out object v) && v is bool b && b;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            S.Layers[Math.Max(layer, 0)] = (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime, Time.time);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            S.Layers.TryGetValue(layerIndex, out var st);
            return new AnimatorStateInfo { normalizedTime = st.startNorm + Time.time - st.startTime };
        }
    }
}
