/*
 * A component with an empty Awake, so it does nothing.
 */
using UnityEngine;

public class TestRes : MonoBehaviour {
	void Awake() {
	}
}
