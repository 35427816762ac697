// Stand-in for NGUI's NGUITools: helpers that add, find and destroy objects of the engine
// stand-in.
using UnityEngine;

public static class NGUITools
{
    // The size of the screen in pixels.
    public static Vector2 screenSize
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    // A copy of the prefab as a child of the parent, at the parent's origin and on its layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static UILabel AddLabel(GameObject go, Object font, int size)
    {
        UILabel label = AddWidget<UILabel>(go);
        label.ambigiousFont = font;
        label.fontSize = size;
        return label;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    // A new child with a widget drawn above the widgets already under the object.
    static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
        {
            depth = Mathf.Max(depth, w.depth);
        }
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.SetParent(go.transform, false);
        child.layer = go.layer;
        T widget = child.AddComponent<T>();
        widget.depth = depth + 1;
        return widget;
    }

    // Destroys an object (or a component's object), taking it out of its parent at once.
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj is Transform)
        {
            obj = ((Transform)obj).gameObject;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.SetParent(null);
        }
        Object.Destroy(obj);
    }

    // The first camera that sees the layer.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if ((cam.cullingMask & mask) != 0)
            {
                return cam;
            }
        }
        return null;
    }

    // The component on the object or the nearest of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
