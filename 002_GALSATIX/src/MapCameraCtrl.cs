/*
 * Moves the main camera along world z with the Vertical input axis, measured from where it stood
 * at Awake, and refuses steps past a forward or backward distance limit; setting ResetInitPos
 * sends it back to the start once.
 */
using UnityEngine;

public class MapCameraCtrl : MonoBehaviour {
	[HideInInspector]
	public bool ResetInitPos = false;
	public float CrtDistance = 0f;
	public float BackwardMaxDis = 1000f;
	[Range(10f, 200f)] public float ForwardMaxDis = 100f;
	public float MoveSpeed = 1f;
	private Camera mMainCam = null;
	private Vector3 mInitPos = Vector3.zero;
	private void Awake() {
		mMainCam = Camera.main;
		if (null != mMainCam) {
			mInitPos = mMainCam.transform.position;
		}
	}

	// Update是每帧被调一次
	void Update () {
		if (null != mMainCam) {
			if (ResetInitPos) {
				mMainCam.transform.position = mInitPos;
				ResetInitPos = false;
			}
			float sp = Input.GetAxis ("Vertical") * Time.deltaTime * MoveSpeed;
			Debug.Log ("sp =" + sp);
			if (Mathf.Abs (sp) > 0.000001f) {
				float dis = Vector3.Distance(mMainCam.transform.position, mInitPos);
				CrtDistance = Mathf.Abs(dis);
				// These tests use the position before this frame's step, so a step crossing a
				// limit still lands and the next step that way is undone.
				bool bPastBackLimit = (sp < 0f && dis > BackwardMaxDis && mMainCam.transform.position.z < mInitPos.z);
				bool bPastFrontLimit = (sp > 0f && dis > ForwardMaxDis && mMainCam.transform.position.z > mInitPos.z);
				Vector3 bakPos = mMainCam.transform.position;
				mMainCam.transform.Translate (0, 0, sp, Space.World);
				if(bPastBackLimit || bPastFrontLimit) {
					mMainCam.transform.position = bakPos; 		
				}
			}
		}
	}
}
