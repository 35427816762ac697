/*
 * Static helpers for walking and naming Unity transform hierarchies, ordering way-point children
 * by the number in their names, and small null/empty, component and distance checks. A hierarchy
 * name is the slash-joined chain of child names below a root, without the root itself, and other
 * code uses it as a dictionary key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GALSATIX
{
    public static class GALSATIXUtils
    {
        //只返回直接子节点中的组件
        public static List<T> GetDirectChildrenComponents<T>(GameObject parNodeGo)
        {
            // Only immediate children are inspected, not grandchildren; a null parent gives an
            // empty list rather than null.
            List<T> childWPItemList = new List<T>();

            if (null == parNodeGo)
            {
                return childWPItemList;
            }
            int count = parNodeGo.transform.childCount;
            for (int i = 0; i < count; ++i)
            {
                Transform trans = parNodeGo.transform.GetChild(i);
                T tempChild = trans.GetComponent<T>();
                if (null != tempChild)
                {
                    childWPItemList.Add(tempChild);
                }
            }
            return childWPItemList;
        }

        public static List<Transform> GetWayPointManagerDirectResortChildrenTransforms(GameObject WPMGo)
        {
            List<Transform> childrenTransforms = GetDirectChildrenComponents<Transform>(WPMGo);

            // Every child name must parse as an integer once '_branch' is removed, so '3_branch'
            // sorts as 3 and 10 comes after 2 rather than before it; a name that does not parse
            // makes Convert.ToInt32 throw inside the sort.
            childrenTransforms.Sort(delegate(Transform a, Transform b)
            {
                return Convert.ToInt32(a.name.Replace("_branch", string.Empty)).CompareTo(Convert.ToInt32(b.name.Replace("_branch", string.Empty)));
            });
            return childrenTransforms;
        }

        public static bool IsListNullOrEmpty<T>(List<T> list)
        {
            return (null == list) || (0 == list.Count);
        }

        public static bool IsArrayNullOrEmpty<T>(this T[] array)
        {
            return (null == array) || (0 == array.Length);
        }

        public static Transform[] GetAllChidren(Transform rootTransform)
        {
            if (null == rootTransform)
            {
                return null;
            }

            // GetComponentsInChildren includes the root transform itself and, called without
            // arguments, skips inactive children.
            return rootTransform.GetComponentsInChildren<Transform>();
        }

        public static Dictionary<string, Transform> GetAllChildrenHierarchyDictionary(Transform rootTransform)
        {
            Transform[] children = GetAllChidren(rootTransform);

            if (IsArrayNullOrEmpty(children))
            {
                return null;
            }
            Dictionary<string, Transform> dic = new Dictionary<string, Transform>();
            foreach (Transform child in children)
            {
                string hierarchyName = GetHierarchyName(rootTransform, child);
                // The root maps to an empty name and is skipped; when two siblings share a name,
                // the path is duplicated, the first transform is kept and an error is logged.
                if (!string.IsNullOrEmpty(hierarchyName))
                {
                    if (dic.ContainsKey(hierarchyName))
                    {
                        CAppLogPrint.ErrorFormat("key has exists = {0}", hierarchyName);
                    }
                    else
                    {
                        dic.Add(hierarchyName, child);
                    }
                }
            }
            return dic;
        }

        public static List<string> GetAllChildrenHierarchyName(Transform rootTransform)
        {
            Transform[] children = GetAllChidren(rootTransform);
            if (IsArrayNullOrEmpty(children))
            {
                return null;
            }

            List<string> ret = new List<string>();
            foreach (Transform child in children)
            {
                string hierarchyName = GetHierarchyName(rootTransform, child);
                if (!string.IsNullOrEmpty(hierarchyName))
                {
                    ret.Add(hierarchyName);
                }
            }
            return ret;
        }

        public static string GetHierarchyName(Transform rootTransform, Transform childTransform)
        {
            List<string> hierarchy = new List<string>();

            // childTransform must be the root or one of its descendants, because the walk goes up
            // through parents until it meets the root; for root/A/B it collects [B, A], which is
            // reversed and joined to "A/B".
            while (childTransform != rootTransform)
            {
                hierarchy.Add(childTransform.name);
                childTransform = childTransform.parent;
            }

            hierarchy.Reverse();
            return string.Join("/", hierarchy.ToArray());
        }

        public static string[] SplitByChar(string primaryString, char splitChar)
        {
            if (string.IsNullOrEmpty(primaryString))
            {
                return null;
            }
            return primaryString.Split(splitChar);
        }
		
		public static T AddComponentIfNotExist<T>(GameObject go) where T:Component
		{
			if(null == go)
			{
				return null as T;
			}
			
			T toAdd = go.GetComponent<T>();
			if(null != toAdd)
			{
				return toAdd;
			}
			
			return go.AddComponent<T>();
		}

		public static Transform CreateChildNodeIfNotExist(Transform parTrans, string name)
		{
			Transform childTrans = parTrans.Find(name);
			if(null == childTrans)
			{
				GameObject go = new GameObject(name);
				childTrans = go.transform;
				childTrans.transform.parent = parTrans;
				childTrans.transform.localPosition = Vector3.zero;
				childTrans.transform.localEulerAngles = Vector3.zero;
			}
			
			return childTrans;
		}

        public static bool IsApproachingInRangePercentage(float a, float b, float value)
        {
            // When b is about zero, only an a of about zero counts; otherwise the test is an
            // absolute difference, e.g. a=9.5, b=10, value=1 gives 0.5 < 1, true.
            if (Mathf.Approximately(0.0f, b))
            {
                return Mathf.Approximately(a, 0.0f);
            }
            return Mathf.Abs(a - b) < Mathf.Abs(value);
        }
		
		public static bool IsInRangeDistance(Vector3 offset, float radium)
		{
			if(radium < 0.0f)
			{
				//return true means dont care
				return true;
			}
			
			// Compares squared lengths to avoid a square root: offset (3,4,0) with radium 6 gives
			// 25 < 36, so it is in range.
			return offset.sqrMagnitude < radium*radium;
		}
		
		public static bool IsOutRangeDistance(Vector3 offset, float radium)
		{
			// A negative radius returns true here as well, so IsInRangeDistance and
			// IsOutRangeDistance both report true for it.
			if(radium < 0.0f)
			{
				return true;
			}
			
			return offset.sqrMagnitude > radium*radium;
		}
    }
}
