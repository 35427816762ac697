/*
 * Runs in edit mode and, only while not playing, snaps the object's local position and rotation
 * back to zero on each Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorKeepPosition : MonoBehaviour
{
	public bool CheckPosition = true;

	public bool CheckAngle = true;

    void Update()
    {
        if (!Application.isPlaying)
        {
            if (this.transform.localPosition != Vector3.zero)
            {
                this.transform.localPosition = Vector3.zero;
            }
            if (this.transform.localEulerAngles != Vector3.zero)
            {
                this.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
}
