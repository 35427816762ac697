/*
 * Holds a list of ETag values for lookup; OnEnable makes sure the list exists and adds
 * ETag.Untagged if it is empty.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class CustomTags : MonoBehaviour
{
    public List<ETag> tags;

    public bool ContainKey(ETag tag)
    {
        if (tags == null)
            return false;
        return tags.Contains(tag);
    }
    void OnEnable()
    {
        if(tags == null)
        {
            tags = new List<ETag>();
        }
        if (tags.Count==0)
        {
            tags.Add(ETag.Untagged);
        }
    }
}
