/*
 * Helpers that collect one component type from a GameObject's immediate children and sort child
 * transforms by the number in their names.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using UnityEngine;

namespace GALSATIX
{
    public class RacerUtils
    {
        public const string BranchKey = "_branch";

        /// <summary>
        /// Only direct children are searched, not deeper descendants. A null parent gives an empty
        /// list, and children without T are skipped.
        /// </summary>
        public static List<T> GetDirectChildrenComponents<T>(GameObject parNodeGo)
        {
            List<T> retList = new List<T>();

            if (null == parNodeGo) 
            { 
                return retList; 
            }

            int childCount = parNodeGo.transform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                Transform childTrans = parNodeGo.transform.GetChild(i);
                T childComponent = childTrans.GetComponent<T>();
                if (null != childComponent)
                {
                    retList.Add(childComponent);
                }
            }

            return retList;
        }

        public static List<Transform> GetDirectResortChildrenTransforms(GameObject parNodeGo)
        {
            List<Transform> retList = GetDirectChildrenComponents<Transform>(parNodeGo);

            // Each name, with "_branch" removed, must be an integer, so "3_branch" becomes 3 and
            // sorts before "10", unlike string order. A name that is not an integer makes
            // Convert.ToInt32 throw during the sort.
            retList.Sort((Transform a, Transform b) =>
            {
                return Convert.ToInt32(a.name.Replace(RacerUtils.BranchKey, string.Empty))
                    .CompareTo(Convert.ToInt32(b.name.Replace(RacerUtils.BranchKey, string.Empty)));
            });

            return retList;
        }
    }
}
