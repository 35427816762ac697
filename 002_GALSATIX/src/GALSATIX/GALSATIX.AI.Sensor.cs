using UnityEngine;

namespace GALSATIX
{
	#region base

	public class GALSATIXSensorBase : MonoBehaviour
	{
		protected GALSATIXTriggerSystemManager manager = null;

        public SensorType sensorType = SensorType.UnKnown;

        /// <summary>
        /// Looked up once in Awake; stays null when no GALSATIXTriggerSystemManager exists in the
        /// scene at that point.
        /// </summary>
        private void Awake()
        {
            manager = FindObjectOfType<GALSATIXTriggerSystemManager>();
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

		///this is used for the subClass 
		public virtual void Notify(GALSATIXTriggerBase trigger)
		{

		}
	}

	#endregion
}
