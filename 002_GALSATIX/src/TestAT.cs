using UnityEngine;

/// <summary>
/// Test script that keeps widening the object along x.
/// </summary>
public class TestAT : MonoBehaviour {
	private float dt = 0.9f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Starts at 0.9 and grows by 0.1 per second with no upper bound.
		dt += Time.deltaTime * 0.1f;
		transform.localScale = new Vector3(dt, 1f, 1f);
	}
}
