using UnityEngine;
using GALSATIX;

namespace GALSATIX
{
[AddComponentMenu("Racing Game Kit/Helpers/Racer Tags")]
public class Racer_Tags : MonoBehaviour
{
	private GameObject _GameCamera;

	// Use this for initialization
	void Start () {
        // Looked up once by name; a camera created later is never found.
        _GameCamera = GameObject.Find("_GameCamera");
	}

    // Update is called once per frame
    void Update()
    {
        if (_GameCamera != null)
        {
            // Faces the camera's view direction, not its position, so tags stay parallel to the
            // screen.
            transform.LookAt(transform.position + _GameCamera.transform.rotation * Vector3.forward);
        }

    }
}
}
