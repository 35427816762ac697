using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// Base for components that run logic on a heartbeat: Update accumulates frame time and fires
	/// HeartBeating and DoUpdate once per TickInterval instead of every frame.
	/// </summary>
	public class GALSATIXBaseItem : MonoBehaviour
	{
        [SerializeField]
        float _tickTimer = 0;
        float _tickInterval = 0;
        [SerializeField] protected bool showGizoms = false;
        [SerializeField] bool _updating = true;

        #region For Interface

        /// <summary>
        /// false= pause update
        /// </summary>
        public bool Updating
        {
            get
            {
                return _updating;
            }

            set
            {
                _updating = value;
            }
        }

        /// <summary>
        /// 更新的频率
        /// </summary>
        public float TickInterval
        {
            get
            {
                return _tickInterval;
            }

            set
            {
                // Negative intervals are clamped to zero, which makes the heartbeat fire on every
                // frame that has a nonzero deltaTime.
                _tickInterval = Mathf.Max(0, value);
            }
        }

        public float CurrentTickTime { get; private set; }
        public float PreviousTickTime { get; private set; }

        #endregion

        #region Life Loop

        protected virtual void Awake()
        {
            // Both tick times start at the spawn time, so the first DeltaTime after the first beat
            // covers one interval.
            PreviousTickTime = Time.time;
            CurrentTickTime = Time.time;
        }

        public virtual void Init()
        { }

        //heartbeat of a character
        protected virtual void Update()
        {
            _tickTimer += Time.deltaTime;

            // The timer is reset to zero rather than reduced by the interval, so leftover time is
            // dropped; with a 0.1 interval at 0.03s frames a beat comes every 4 frames (0.12s),
            // not every 0.1s.
            if (_tickTimer > TickInterval)
            {
                PreviousTickTime = CurrentTickTime;
                CurrentTickTime = Time.time;
                _tickTimer = 0;

                // HeartBeating runs even while Updating is false; only DoUpdate is paused.
                HeartBeating();

                if (_updating)
                {
                    DoUpdate();
                }
            }
        }//end Update()

        protected virtual void DoUpdate()
        {
        }

        protected virtual void HeartBeating()
        {
            //for activity check
            //e.g.
            //Check if platform should move or not
            //To update counter
        }

        /// <summary>
        /// smoothDeltaTime给UI动画用的;一帧的流逝时间，但是完整平滑过了。
        /// Time.smoothDeltaTime依赖于在引擎中的运行时设置；在编辑器调试模式下，smoothDeltaTime表现的就像是真实的0.017，各种 NaN 的错误。
        /// 
        /// https://docs.unity3d.com/cn/2018.4/ScriptReference/Time-smoothDeltaTime.html
        /// </summary>
        public virtual float SmoothDeltaTime
        {
            get
            {
                return Time.smoothDeltaTime;
            }
        }

        /// <summary>
        /// 最近两次心跳之间的时间间隔
        /// </summary>
        public virtual float DeltaTime
        {
            get
            {
                // Measures real time between the last two beats, which is at least TickInterval
                // and usually a bit more because whole frames are counted.
                return CurrentTickTime - PreviousTickTime;
            }
        }

        /// <summary>
        /// 物理更新时间，0.02s
        /// </summary>
        public virtual float FixedDeltaTime
        {
            get
            {
                return Time.fixedDeltaTime;
            }
        }

        #endregion

        #region Gizmos
        protected virtual void OnDrawGizmos()
        {
        }

        #endregion
    }
}
