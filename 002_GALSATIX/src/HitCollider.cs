/*
 * Forwards trigger-enter and collision-exit events to ReceiveObject by SendMessage; a disabled
 * component or a null receiver drops them, and a receiver without the handler is ignored.
 */
using UnityEngine;
using Resource;


public class HitCollider : MonoBehaviour {
    public GameObject ReceiveObject;

	void OnTriggerEnter(Collider other)
	{
        if (!enabled)
            return;
        if (ReceiveObject != null)
        {
            ReceiveObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (!enabled)
            return;
        if (ReceiveObject != null)
        {
            ReceiveObject.SendMessage("OnCollisionExit", other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
