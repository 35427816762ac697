// Stand-in for CodeStage's Advanced FPS Counter: counts the frames of each second of real time,
// rates the rate against warning and critical levels, and keeps a forced frame rate; shows nothing.
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
    public enum FPSLevel
    {
        Normal,
        Warning,
        Critical,
    }

    public class FPSCounterData
    {
        public int warningLevelValue = 50;
        public int criticalLevelValue = 20;
        private int m_frames;
        private float m_elapsed;

        public int LastValue { get; private set; }
        public FPSLevel CurrentFpsLevel { get; private set; }

        internal void Count(float unscaledDeltaTime)
        {
            m_frames++;
            m_elapsed += unscaledDeltaTime;
            if (m_elapsed < 1f)
            {
                return;
            }
            LastValue = Mathf.RoundToInt(m_frames / m_elapsed);
            CurrentFpsLevel = LastValue < criticalLevelValue ? FPSLevel.Critical : LastValue < warningLevelValue ? FPSLevel.Warning : FPSLevel.Normal;
            m_frames = 0;
            m_elapsed = 0;
        }
    }

    public class AFPSCounter : MonoBehaviour
    {
        private static AFPSCounter s_instance;
        private int m_forcedFrameRate = -1;

        public readonly FPSCounterData fpsCounter = new FPSCounterData();

        /// <summary>
        /// The counter of the game, made on first use.
        /// </summary>
        public static AFPSCounter Instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject("Advanced FPS Counter");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<AFPSCounter>();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Frame rate asked of the engine (-1: none); set, it becomes Application.targetFrameRate.
        /// </summary>
        public int ForcedFrameRate
        {
            get { return m_forcedFrameRate; }
            set
            {
                m_forcedFrameRate = value;
                if (value > -1)
                {
                    Application.targetFrameRate = value;
                }
            }
        }

        void Update()
        {
            fpsCounter.Count(Time.unscaledDeltaTime);
        }
    }
}
