/*
 * Collects a transform subtree and names each node by its slash-joined path from a root, returned
 * either as a path-to-transform dictionary or as a list of paths. Each path helper walks parent
 * links upward and then reverses the collected names.
 */
using UnityEngine;
using System.Collections.Generic;

//get children recursion
public static class TraverseChildren
{
    /// <summary>
    /// GetComponentsInChildren includes the root itself and, called without an argument, skips
    /// inactive children.
    /// </summary>
    public static Transform[] GetAllChidren(Transform rootTransform)
    {
        if (null == rootTransform)
            return null;

        return rootTransform.GetComponentsInChildren<Transform>();
    }

    /// <summary>
    /// The root maps to an empty path and is left out; for example, root/A/B becomes the key "A/B".
    /// When sibling names collide, the first path is kept and each later duplicate is logged.
    /// </summary>
    public static Dictionary<string, Transform> GetAllChildrenHierarchyDictionary(Transform rootTransform)
    {
        Transform[] tempTransforms = GetAllChidren(rootTransform);
        if (Utils.IsArrayNullOrEmpty<Transform>(tempTransforms))
            return null;
        
        Dictionary<string, Transform> dictionary = new Dictionary<string, Transform>();
        foreach (Transform child in tempTransforms)
        {
            string hierarchyName = GetHierarchyName(rootTransform, child);
            if (!string.IsNullOrEmpty(hierarchyName))            
            {
                if (dictionary.ContainsKey(hierarchyName))
                {
                    CAppLogPrint.ErrorFormat("key has exists = {0}", hierarchyName);
                }
                else
                {
                    dictionary.Add(hierarchyName, child);
                }
            }
        }

        return dictionary;
    }

    public static List<string> GetAllChildrenHierarchyName(Transform rootTransform)
    {
        Transform[] tempTransforms = GetAllChidren(rootTransform);
        if (Utils.IsArrayNullOrEmpty<Transform>(tempTransforms))
            return null;

        List<string> allHierarchyName = new List<string>();
        foreach (Transform child in tempTransforms)
        {
            string hierarchyName = GetHierarchyName(rootTransform, child);
            if (!string.IsNullOrEmpty(hierarchyName))
            {
                allHierarchyName.Add(hierarchyName);
            }
        }

        return allHierarchyName;
    }

    //relative
    public static string GetHierarchyName(Transform rootTransform, Transform childTransform)
    {
        // childTransform must be rootTransform or one of its descendants, or the walk runs past
        // the top to null. Passing the root itself yields an empty string.
        List<string> hierarchyList = new List<string>();
        
        //until root            
        for (; childTransform != rootTransform; childTransform = childTransform.parent)
        {
            hierarchyList.Add(childTransform.name);
        }

        hierarchyList.Reverse();

        return string.Join("/", hierarchyList.ToArray());
    }

    //absolute
    public static string GetHierarchyFullName(Transform childTransform)
    {
        // Unlike GetHierarchyName this includes the top-level object, e.g. "World/Car/Wheel"; a
        // null transform gives an empty string.
        if (null == childTransform)
            return string.Empty;

        List<string> hierarchyList = new List<string>();

        for (Transform current = childTransform; null != current; current = current.parent)
        {
            hierarchyList.Add(current.name);
        }

        hierarchyList.Reverse();

        return string.Join("/",  hierarchyList.ToArray());
    }
}
