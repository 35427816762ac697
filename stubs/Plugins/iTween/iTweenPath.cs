// Replacement for iTween's path component: a named list of nodes, registered by name while it is
// enabled.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        paths[pathName] = this;
    }

    void OnDisable()
    {
        iTweenPath registered;
        if (paths.TryGetValue(pathName, out registered) && registered == this)
        {
            paths.Remove(pathName);
        }
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        // An unknown name silently gives null here, unlike iTween, which also logs a message.
        return paths.TryGetValue(requestedName, out path) ? path.nodes.ToArray() : null;
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] nodes = GetPath(requestedName);
        if (nodes != null)
        {
            Array.Reverse(nodes);
        }
        return nodes;
    }
}
