// Stand-in for FMOD's Unity integration (FMODUnity): bank files found and kept by name, buses
// and event descriptions kept by name; instances attached to objects follow them on the frame
// loop. Nothing sounds.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }

    [Serializable]
    public class ParamRef
    {
        public string Name;
        public float Value;
    }

    public enum EmitterGameEvent
    {
        None,
        ObjectStart,
        ObjectDestroy,
        TriggerEnter,
        TriggerExit,
        ObjectEnable,
        ObjectDisable,
        CollisionEnter,
        CollisionExit,
        MouseClick,
    }

    public class BankLoadException : Exception
    {
        public string Path { get; private set; }
        public FMOD.RESULT Result { get; private set; }

        public BankLoadException(string path, FMOD.RESULT result)
            : base(string.Format("FMOD could not load bank {0}: {1}", path, result))
        {
            Path = path;
            Result = result;
        }
    }

    public static class RuntimeUtils
    {
        /// <summary>
        /// Loads the native libraries in order on the device; the stand-in has none.
        /// </summary>
        public static void EnforceLibraryOrder()
        {
        }

        public static FMOD.ATTRIBUTES_3D To3DAttributes(GameObject go, Rigidbody rigidbody = null)
        {
            FMOD.ATTRIBUTES_3D attributes = new FMOD.ATTRIBUTES_3D();
            attributes.position = go.transform.position;
            attributes.forward = go.transform.forward;
            attributes.up = go.transform.up;
            if (rigidbody != null)
            {
                attributes.velocity = rigidbody.velocity;
            }
            return attributes;
        }
    }

    public static class RuntimeManager
    {
        private class Attachment
        {
            internal EventInstance m_instance;
            internal Transform m_transform;
            internal Rigidbody m_rigidbody;
        }

        private static readonly Dictionary<string, Bus> s_buses = new Dictionary<string, Bus>();
        private static readonly Dictionary<string, EventDescription> s_events = new Dictionary<string, EventDescription>();
        private static readonly List<Attachment> s_attached = new List<Attachment>();

        /// <summary>
        /// The folder that banks are loaded from (empty: the built-in banks).
        /// </summary>
        public static string soundPath = string.Empty;

        private static readonly List<string> s_banks = new List<string>();

        static RuntimeManager()
        {
            EngineHost.FrameStarted += UpdateAttached;
        }

        /// <summary>
        /// Loads bankName.bank from soundPath, or from the streaming assets when soundPath is
        /// empty; a missing file throws BankLoadException.
        /// </summary>
        public static void LoadBank(string bankName)
        {
            string folder = string.IsNullOrEmpty(soundPath) ? Application.streamingAssetsPath : soundPath;
            string path = System.IO.Path.Combine(folder, bankName.EndsWith(".bank") ? bankName : bankName + ".bank");
            // Only the file's presence is checked and its contents are never read, unlike FMOD,
            // which loads the bank into the Studio system.
            if (!System.IO.File.Exists(path))
            {
                throw new BankLoadException(path, FMOD.RESULT.ERR_FILE_NOTFOUND);
            }
            // A bank loaded twice is kept once and one UnloadBank drops it, whereas FMOD's
            // RuntimeManager counts loads and unloads a bank only when that count falls to zero.
            if (!s_banks.Contains(bankName))
            {
                s_banks.Add(bankName);
            }
        }

        public static void UnloadBank(string bankName)
        {
            s_banks.Remove(bankName);
        }

        public static Bus GetBus(string path)
        {
            Bus bus;
            // An unknown path makes a new bus here; FMOD's RuntimeManager throws
            // BusNotFoundException instead.
            if (!s_buses.TryGetValue(path, out bus))
            {
                bus = new Bus();
                s_buses[path] = bus;
            }
            return bus;
        }

        public static EventDescription GetEventDescription(string path)
        {
            EventDescription description;
            // Any path gives a description here, where FMOD's RuntimeManager throws
            // EventNotFoundException for a path that no loaded bank holds.
            if (!s_events.TryGetValue(path, out description))
            {
                description = new EventDescription(path);
                s_events[path] = description;
            }
            return description;
        }

        public static void PlayOneShot(string path, Vector3 position = new Vector3())
        {
            EventInstance instance;
            GetEventDescription(path).createInstance(out instance);
            FMOD.ATTRIBUTES_3D attributes = new FMOD.ATTRIBUTES_3D();
            attributes.position = position;
            instance.set3DAttributes(attributes);
            instance.start();
            instance.release();
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidbody)
        {
            s_attached.Add(new Attachment { m_instance = instance, m_transform = transform, m_rigidbody = rigidbody });
        }

        private static void UpdateAttached()
        {
            s_attached.RemoveAll(a => !a.m_instance.isValid() || a.m_transform == null);
            foreach (Attachment attachment in s_attached)
            {
                attachment.m_instance.set3DAttributes(RuntimeUtils.To3DAttributes(attachment.m_transform.gameObject, attachment.m_rigidbody));
            }
        }
    }
}
