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

        public AnimationCurve()
        {
        }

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
        public int intParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public AnimationEvent[] events
        {
            get { return m_events.ToArray(); }
            set { m_events.Clear(); m_events.AddRange(value); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_events.Add(evt);
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        string m_state;
        float m_playedAt;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        /// <summary>
        /// The layer and normalizedTime arguments are ignored, so each call restarts the state from
        /// the current Time.time. Unity's Play starts the state at the given normalized time when
        /// one is passed.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_state = stateName;
            m_playedAt = Time.time;
        }

        // The state playing: its time counts from Play, in lengths of a second (no clip is played).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo((Time.time - m_playedAt) * speed);
        }

        /// <summary>
        /// The values are only stored, and nothing reads them, so no transition follows. In Unity
        /// these parameters drive the controller's transitions.
        /// </summary>
        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        public void SetFloat(string name, float value) { m_parameters[name] = value; }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }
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
        int m_particles;

        public bool isPlaying { get; private set; }
        public float startSpeed { get; set; } = 5f;
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>
        /// Emit only adds to a count that nothing lowers except Clear. Unity spawns real particles
        /// that move at startSpeed and die after their lifetime.
        /// </summary>
        public void Emit(int count)
        {
            m_particles += count;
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
            m_particles = 0;
        }
    }
}
