// Stand-in for NGUI's UICamera: the camera that sends the UI's input events. A tap is sent with
// Notify (the global handlers, then the message to the object); there is no input device, so
// nothing sends events by itself.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 totalDelta;
        public GameObject current;
    }

    public delegate MouseOrTouch GetTouchCallback(int id, bool createIfMissing);

    static readonly Dictionary<int, MouseOrTouch> s_touches = new Dictionary<int, MouseOrTouch>();

    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -1;
    public static RaycastHit lastHit;
    public static GameObject selectedObject;
    public static UIEventListener.VoidDelegate onClick;
    public static UIEventListener.BoolDelegate onPress;
    public static UIEventListener.VectorDelegate onDrag;
    public static UIEventListener.VoidDelegate onDragEnd;

    // The touch of a finger (or the mouse, -1) by its id.
    public static GetTouchCallback GetTouch = delegate(int id, bool createIfMissing)
    {
        MouseOrTouch touch;
        if (!s_touches.TryGetValue(id, out touch) && createIfMissing)
        {
            touch = new MouseOrTouch();
            s_touches[id] = touch;
        }
        return touch;
    };

    public static Camera currentCamera
    {
        get { return current != null ? current.GetComponent<Camera>() : null; }
    }

    // Whether the current touch is on a UI object.
    public static bool isOverUI
    {
        get { return currentTouch != null && currentTouch.current != null; }
    }

    void Awake()
    {
        if (current == null)
        {
            current = this;
        }
    }

    void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }

    // Casts a ray from a screen point through the UI cameras; the first hit is kept in lastHit.
    public static bool Raycast(Vector3 inPos)
    {
        foreach (UICamera cam in FindObjectsOfType<UICamera>())
        {
            Camera c = cam.GetComponent<Camera>();
            RaycastHit hit;
            if (c != null && cam.isActiveAndEnabled && Physics.Raycast(c.ScreenPointToRay(inPos), out hit, Mathf.Infinity, c.cullingMask))
            {
                lastHit = hit;
                return true;
            }
        }
        return false;
    }

    // Sends an event of the current touch to an object as a tap does: the global handler of the
    // event first, then the message (OnClick, OnPress(bool), OnDrag(Vector2), OnDragEnd...).
    public static void Notify(GameObject go, string funcName, object obj)
    {
        // A collider turned off takes no hits.
        Collider col = go != null ? go.GetComponent<Collider>() : null;
        if (col != null && !col.enabled)
        {
            return;
        }
        currentTouch = GetTouch(currentTouchID, true);
        currentTouch.current = go;
        if (funcName == "OnClick" && onClick != null)
        {
            onClick(go);
        }
        else if (funcName == "OnPress" && onPress != null)
        {
            onPress(go, (bool)obj);
        }
        else if (funcName == "OnDrag" && onDrag != null)
        {
            onDrag(go, (Vector2)obj);
        }
        else if (funcName == "OnDragEnd" && onDragEnd != null)
        {
            onDragEnd(go);
        }
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}
