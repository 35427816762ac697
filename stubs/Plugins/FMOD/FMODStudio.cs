// Stand-in for the FMOD Studio audio engine's C# API (FMOD, FMOD.Studio): buses, event
// descriptions and instances keep their parameters, fader levels and play state; nothing sounds.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_FILE_NOTFOUND,
        ERR_INVALID_HANDLE,
    }

    public struct ATTRIBUTES_3D
    {
        public Vector3 position;
        public Vector3 velocity;
        public Vector3 forward;
        public Vector3 up;
    }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE
    {
        PLAYING,
        SUSTAINING,
        STOPPED,
        STARTING,
        STOPPING,
    }

    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }

    public struct USER_PROPERTY
    {
        public string name;
    }

    public class Bus
    {
        private float m_faderLevel = 1f;
        private bool m_paused;

        public bool isValid()
        {
            // Every bus counts as valid in this stub, whereas FMOD checks the handle against the
            // running Studio system.
            return true;
        }

        public RESULT getFaderLevel(out float volume)
        {
            volume = m_faderLevel;
            return RESULT.OK;
        }

        public RESULT setFaderLevel(float volume)
        {
            m_faderLevel = volume;
            return RESULT.OK;
        }

        public RESULT setPaused(bool paused)
        {
            m_paused = paused;
            return RESULT.OK;
        }
    }

    public class EventDescription
    {
        private readonly Guid m_id;
        // No bank data is read, so an event has no user properties and is neither 3D nor one-shot.
        private readonly List<USER_PROPERTY> m_userProperties = new List<USER_PROPERTY>();
        private readonly bool m_is3D = false;
        private readonly bool m_oneshot = false;

        internal EventDescription(string path)
        {
            using (MD5 md5 = MD5.Create())
            {
                // The ID here is an MD5 hash of the path, so one path always gives the same ID; in
                // FMOD the ID is the GUID stored in the loaded bank.
                m_id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(path ?? string.Empty)));
            }
        }

        public RESULT getID(out Guid id)
        {
            id = m_id;
            return RESULT.OK;
        }

        public RESULT getUserPropertyCount(out int count)
        {
            count = m_userProperties.Count;
            return RESULT.OK;
        }

        public RESULT getUserPropertyByIndex(int index, out USER_PROPERTY property)
        {
            // No user properties are kept, so any index throws ArgumentOutOfRangeException here,
            // where FMOD's wrapper returns an error RESULT instead.
            property = m_userProperties[index];
            return RESULT.OK;
        }

        public RESULT is3D(out bool is3D)
        {
            is3D = m_is3D;
            return RESULT.OK;
        }

        public RESULT isOneshot(out bool oneshot)
        {
            oneshot = m_oneshot;
            return RESULT.OK;
        }

        public RESULT createInstance(out EventInstance instance)
        {
            instance = new EventInstance(this);
            return RESULT.OK;
        }
    }

    public class ParameterInstance
    {
        private float m_value;

        public RESULT getValue(out float value)
        {
            value = m_value;
            return RESULT.OK;
        }

        public RESULT setValue(float value)
        {
            m_value = value;
            return RESULT.OK;
        }
    }

    /// <summary>
    /// A playing copy of an event: started it plays until stopped (the stand-in knows no length).
    /// </summary>
    public class EventInstance
    {
        private readonly Dictionary<string, ParameterInstance> m_parameters = new Dictionary<string, ParameterInstance>();
        private PLAYBACK_STATE m_state = PLAYBACK_STATE.STOPPED;
        private bool m_paused;
        private bool m_released;

        private readonly EventDescription m_description;
        private FMOD.ATTRIBUTES_3D m_attributes;

        internal EventInstance(EventDescription description)
        {
            m_description = description;
        }

        public bool isValid()
        {
            return !m_released;
        }

        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            if (!m_parameters.TryGetValue(name, out instance))
            {
                instance = new ParameterInstance();
                m_parameters[name] = instance;
            }
            return RESULT.OK;
        }

        public RESULT setParameterValue(string name, float value)
        {
            ParameterInstance parameter;
            getParameter(name, out parameter);
            return parameter.setValue(value);
        }

        public RESULT getPaused(out bool paused)
        {
            paused = m_paused;
            return RESULT.OK;
        }

        public RESULT setPaused(bool paused)
        {
            m_paused = paused;
            return RESULT.OK;
        }

        public RESULT start()
        {
            if (m_released)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_state = PLAYBACK_STATE.PLAYING;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            // The mode is ignored and the state goes straight to STOPPED; in FMOD, ALLOWFADEOUT
            // lets the event play its fade-out first.
            m_state = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = m_state;
            return RESULT.OK;
        }

        public RESULT set3DAttributes(FMOD.ATTRIBUTES_3D attributes)
        {
            m_attributes = attributes;
            return RESULT.OK;
        }

        /// <summary>
        /// The instance goes once it has stopped: at once here, as nothing plays out.
        /// </summary>
        public RESULT release()
        {
            m_released = true;
            m_state = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }
    }
}
