using UnityEngine;

/// <summary>
/// Test script that loads the asset bundle table at start and shows a draggable window.
/// </summary>
public class TestPathCombine : MonoBehaviour {
	private Rect rect = new Rect(20, 20, 300, 300);
	// Use this for initialization
	void Start () {
		TableInit.ReadAssetBundleInit();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		// The returned rect must be stored back or the drag would reset on every frame.
		rect = GUI.Window(0, rect, doMyWin, string.Empty);
	}

	void doMyWin(int winID) {
		GUI.Button(new Rect(10, 20, 100, 20), "Cannot grag me");
		GUI.DragWindow();
	}

}
