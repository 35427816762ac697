// Stand-in for the Unity engine: AnimationCurve (evaluated for real, Hermite between keys), and the
// animators and particle systems, which keep their values and play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return m_keys.ToArray(); }
            set
            {
                m_keys = new List<Keyframe>(value ?? new Keyframe[0]);
                m_keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return m_keys.Count; } }

        public Keyframe this[int index] { get { return m_keys[index]; } }

        public int AddKey(Keyframe key)
        {
            int i = m_keys.FindIndex(k => k.time >= key.time);
            if (i >= 0 && m_keys[i].time == key.time)
            {
                return -1;
            }
            i = i < 0 ? m_keys.Count : i;
            m_keys.Insert(i, key);
            return i;
        }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        public float Evaluate(float time)
        {
            if (m_keys.Count == 0)
            {
                return 0f;
            }
            if (time <= m_keys[0].time)
            {
                return m_keys[0].value;
            }
            Keyframe last = m_keys[m_keys.Count - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            int i = m_keys.FindIndex(k => k.time > time) - 1;
            Keyframe k0 = m_keys[i];
            Keyframe k1 = m_keys[i + 1];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent + (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public AnimationEvent[] events { get { return m_events.ToArray(); } }

        public void AddEvent(AnimationEvent evt)
        {
            m_events.Add(evt);
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public string currentState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            currentState = stateName;
            m_playedAt = Time.time;
        }

        float m_playedAt;

        // The state playing: its time counts from Play, in lengths of a second (no clip is played).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentState, (Time.time - m_playedAt) * speed);
        }

        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        public int GetInteger(string name) { object v; return m_parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void SetBool(string name, bool value) { m_parameters[name] = value; }
        public bool GetBool(string name) { object v; return m_parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float value) { m_parameters[name] = value; }
        public float GetFloat(string name) { object v; return m_parameters.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetTrigger(string name) { m_parameters[name] = true; }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            m_name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return m_name == name;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled
            {
                get { return m_system.m_emissionEnabled; }
                set { m_system.m_emissionEnabled = value; }
            }
        }

        bool m_emissionEnabled = true;

        public bool isPlaying { get; private set; }
        public float startSpeed { get; set; } = 5f;
        public int particleCount { get; private set; }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Emit(int count)
        {
            particleCount += count;
        }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
        }

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
        }

        public void Clear(bool withChildren = true)
        {
            particleCount = 0;
        }
    }
}
