using UnityEngine;

/// <summary>
/// Empty test script with no behaviour.
/// </summary>
public class TestLoadingCP : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
