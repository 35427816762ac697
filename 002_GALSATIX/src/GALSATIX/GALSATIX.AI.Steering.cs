/*
 * Abstract base for weighted steering behaviours that sit beside a GALSATIXCharacterBase on the
 * same GameObject. Init must run before any force is read, because it fetches and initialises the
 * character and copies its MaxSpeed and MaxForce. Subclasses supply CalculateForce, and reading
 * Force recomputes the force and stores it in _force.
 */
using System;
using UnityEngine;

namespace GALSATIX
{
	[Serializable]
	public abstract class GALSATIXSteeringBase : GALSATIXBaseItem
	{
		[SerializeField]
		protected float _weight = 0;

        [SerializeField]
        protected bool _isPostProcess = false;

        [SerializeField]
		public Vector3 _force = Vector3.zero;

        [SerializeField]
		protected Vector3 _deseriedVelocity = Vector3.zero;

        protected GALSATIXCharacterBase _character = null;

        [SerializeField]
        protected float _maxSpeed = 0f;
        [SerializeField]
        protected float _maxForce = 0f;

		/// <summary>
		/// Each read runs CalculateForce again rather than returning a cached value, so the vector
		/// may differ between reads.
		/// </summary>
		public Vector3 Force
		{
			get{
                _force = CalculateForce();
				return _force;
			}
		}

		public float Weight
		{
			get{ return _weight;}
			set{ _weight = value;}
		}

		/// <summary>
		/// Goes through Force, so it also recalculates; a weight of 0 gives a zero vector.
		/// </summary>
		public Vector3 WeightedForce
		{
			get
			{
				return Force * _weight;
			}
		}

        public virtual bool IsPostProcess
        {
            get { return _isPostProcess; }
            set { _isPostProcess = value; }
        }

        public GALSATIXCharacterBase Character
        {
            get { return _character;}
        }

		public abstract Vector3 CalculateForce();

        protected virtual void Start()
        {

        }

		/// <summary>
		/// Needs a GALSATIXCharacterBase on the same GameObject. The character is initialised first,
		/// so MaxSpeed and MaxForce are copied after its Init.
		/// </summary>
		public override void Init()
		{
			base.Init ();
			_character = GetComponent<GALSATIXCharacterBase> ();
			_character.Init ();
			_maxSpeed = _character.MaxSpeed;
			_maxForce = _character.MaxForce;
		}
	}
}
