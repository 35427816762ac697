using System;
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// Finds nitro props with a physics sphere query and collects nearby racers and moving utility
	/// cars, each filtered by a distance band and a forward arc.
	/// </summary>
	public class GALSATIXRadar : GALSATIXRacerBase
	{
		private Transform _transform;




		// === Detection range ===============
		[SerializeField]
		private float _detectionRadius = 100.0f;

		/// <summary>
		/// 设置检测半径.
		/// </summary>
		/// <param name="value">Value.</param>
		public float DetectionRadius
		{
			get{ return _detectionRadius; }
			// Floored at 0.1 so the overlap sphere never has zero or negative size.
			set{ _detectionRadius = Mathf.Max (0.1f, value); }
		}

		/// <summary>
		/// Whether to detect objects whose game object is disabled.
		/// </summary>
		[SerializeField]
		protected bool _detectDisableGameObject = false;
		public bool DetectDisableGameObject
		{
			get{ return _detectDisableGameObject; }
			set{ _detectDisableGameObject = value; }
		}

		[SerializeField]
		private LayerMask _layersChecked = 0;
		public LayerMask LayersChecked
		{
			get{ return _layersChecked; }
			set{ _layersChecked = value; }
		}


		/// <summary>
		/// Starts as an empty delegate so it can be invoked without a null check.
		/// </summary>
		public Action<GALSATIXRadar> OnDetected = a => {
		};

		// === Recognized Raycast Mask Layer and Location Calculations ===============
		private int _nitroLayer = 0; // nitro layer index
		/// <summary>
		/// The origin may be the point of the machine itself, or maybe in front of the body, the calculation of the position is not here, and it is calculated in the specific algorithm.
		/// </summary>
		public Vector3 Position
		{
			get
			{
				// Prefers the AI character's position and falls back to this transform when there
				// is no setup or character.
				if (null != _racerSetup && null != _racerSetup.AICharacter)
					return _racerSetup.AICharacter.Position;
				else
					return _transform.position;
			}
		}


		// === Obstacle detcted ===============
		// Range and arc detection for neighbor cars

		private float _minNeighborRadius = 3.0f;
		public float MinNeighborRadius
		{
			get { return _minNeighborRadius; }
			set{ _minNeighborRadius = value; }
		}

		private float _maxNeighborRadius = 80.0f;
		public float MaxNeighborRadius
		{
			get { return _maxNeighborRadius; }
			set{ _maxNeighborRadius = value; }
		}

		private float _angleNeighborCos;
		/// <summary>
		/// Cosine of the detection arc angle.
		/// </summary>
		/// <value>The angle neighbor cos.</value>
		public float AngleNeighborCos
		{
			get { return _angleNeighborCos; }
			// Clamped to [-1, 1] because it is compared against a cosine; -1 accepts every
			// direction, 1 accepts only straight ahead.
			set{ _angleNeighborCos = Mathf.Clamp (value, -1.0f, 1.0f); }
		}




		// === Nitrogen props scan detection boundaries ===============
		private float _minNitroRadius = 1.0f;
		public float MinNitroRadius
		{
			get { return _minNitroRadius; }
			set{ _minNitroRadius = value; }
		}

		private float _maxNitroRadius = 80.0f;
		public float MaxNitroRadius
		{
			get { return _maxNitroRadius; }
			set{ _maxNitroRadius = value; }
		}

		/// <summary>
		/// 0.6 accepts targets within roughly 53 degrees of the forward direction.
		/// </summary>
		private float _angleNitroCos = 0.6f;
		/// <summary>
		/// Cosine of the detection arc angle.
		/// </summary>
		/// <value>The angle.</value>
		public float AngleNitroCos
		{
			get { return _angleNitroCos; }
			set{ _angleNitroCos = Mathf.Clamp (value, -1.0f, 1.0f); }
		}


		// === Utility vehicle scan boundary ===============
		private float _minUtilityCarRadius = 3.0f;
		public float MinUtilityCarRadius
		{
			get { return _minUtilityCarRadius; }
			set{ _minUtilityCarRadius = value; }
		}

		private float _maxUtilityCarRadius = 80.0f;
		public float MaxUtilityCarRadius
		{
			get { return _maxUtilityCarRadius; }
			set{ _maxUtilityCarRadius = value; }
		}


		/// <summary>
		/// 0.1 accepts targets within roughly 84 degrees, nearly the whole front half.
		/// </summary>
		private float _angleUtilityCarCos = 0.1f;
		/// <summary>
		/// Cosine of the detection arc angle.
		/// </summary>
		/// <value>The angle utility car cos.</value>
		public float AngleUtilityCarCos
		{
			get { return _angleUtilityCarCos; }
			set{ _angleUtilityCarCos = Mathf.Clamp (value, -1.0f, 1.0f); }
		}




		[SerializeField]
		private List<GameObject> _detectedNitroList;
		[SerializeField]
		private List<GALSATIXDetectableObject> _detectedCarsList;

		#region EnemyRadar Interface
		public override void Init ()
		{
			base.Init ();
			// Returns -1 if no layer named "Nitro" exists, and then the shift below does not give
			// a valid single-layer mask.
			_nitroLayer = LayerMask.NameToLayer ("Nitro");
			_detectedNitroList = new List<GameObject> (20);
			_detectedCarsList = new List<GALSATIXDetectableObject> (40);
			// Replaces any mask set in the inspector, so the sphere query sees only the nitro
			// layer.
			_layersChecked = 1 << _nitroLayer;
			_transform = transform;
			// The sphere must reach the farthest band in use. With the defaults 80, 80 and 80 it
			// is 80, so the inspector value is overwritten.
			_detectionRadius = Mathf.Max (Mathf.Max (_maxNeighborRadius, _maxNitroRadius), _maxUtilityCarRadius);
		}

		protected virtual void AddNitro (Collider col)
		{
			// Looks upward from the collider because a prop may own several child colliders. The
			// Contains check keeps one entry per prop.
			var prop = col.gameObject.GetComponentInParent<PropModule> ();
			if (null != prop && !_detectedNitroList.Contains (prop.gameObject)
				&& GALSATIXMathUtils.IsInDesignatedRange (_transform.position, _transform.forward, prop.transform.position, _minNitroRadius, _maxNitroRadius, _angleNitroCos)) {
				_detectedNitroList.Add (prop.gameObject);
			}
		}

		/// <summary>
		/// Collects the nitro props within range and arc.
		/// </summary>
		/// <returns>The detected nitro list.</returns>
		public List<GameObject> GetDetectedNitroList ()
		{
			// The same list is reused and returned on every call, so callers must copy it if they
			// need it after the next call.
			_detectedNitroList.Clear ();
			var colliders = Physics.OverlapSphere (Position, DetectionRadius, LayersChecked);
			if (colliders != null && colliders.Length > 0) {
				foreach (var col in colliders) {
					// Disabled objects are skipped unless DetectDisableGameObject is set.
					if (null == col || (!col.gameObject.activeSelf && !DetectDisableGameObject)) {
						continue;
					}
					AddNitro (col);
				}
			}
			return _detectedNitroList;
		}

		/// <summary>
		/// Collects neighbor racers and moving utility cars, sorted by distance.
		/// </summary>
		/// <returns>The resorted cars list.</returns>
		public virtual List<GALSATIXDetectableObject> GetResortedCarsList ()
		{
			_detectedCarsList.Clear ();
			if (null != _racingMgr && !Utils.IsListNullOrEmpty<PRKAICarCharacter> (_racingMgr.AllCharacters) && null != _racerSetup) {
				foreach (var car in _racingMgr.AllCharacters) {
					// Skips the racer's own character.
					if (null == car || car == _racerSetup.AICharacter) {
						continue;
					}
					// Other racers must pass the neighbour band and arc test.
					if (_racerSetup.AICharacter.IsInNeighborhood (car, _minNeighborRadius, _maxNeighborRadius, _angleNeighborCos)) {
						_detectedCarsList.Add (car);
					}
				}
			}

			if (null != GALSATIXUtilityCarPoolManager.Instance && !Utils.IsListNullOrEmpty<GALSATIXUtilityCarCharacter> (GALSATIXUtilityCarPoolManager.Instance.UtilityCarsList)) {
				foreach (var utilityCar in GALSATIXUtilityCarPoolManager.Instance.UtilityCarsList) {
					// Utility cars must be active, moving and pass the utility car band and arc test.
					if (null == utilityCar || !utilityCar.gameObject.activeSelf || !utilityCar.IsMoving) {
						continue;
					}
					if (!GALSATIXMathUtils.IsInDesignatedRange (Position, _transform.forward, utilityCar.Position, _minUtilityCarRadius, _maxUtilityCarRadius, _angleUtilityCarCos)) {
						continue;
					}
					_detectedCarsList.Add (utilityCar);
				}
			}

			if (Utils.IsListNullOrEmpty<GALSATIXDetectableObject> (_detectedCarsList)) {
				return _detectedCarsList;
			}

			// The comparer rounds the difference of squared distances. Cars whose squared
			// distances differ by less than 0.5 count as equal, so their order is not fixed.
			// Because the difference is squared, values up to about 4.6e4 metres fit in an int.
			_detectedCarsList.Sort ((a, b) => Mathf.RoundToInt (
				Vector3.SqrMagnitude (_racerSetup.AICharacter.Position - a.Position)
				- Vector3.SqrMagnitude (_racerSetup.AICharacter.Position - b.Position)));
			return _detectedCarsList;
		}
		#endregion
	}
}
