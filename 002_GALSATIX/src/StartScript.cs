/*
 * On Awake, StartScript passes its own GameObject to MonoScriptManager.Init. Init adds one
 * component for each type name in componentList, logs any addition that throws, and goes on with
 * the next.
 */
using System;
using UnityEngine;

static public class MonoScriptManager
{
    /// <summary>
    /// Names are resolved with Type.GetType, so each one must be the type's full name.
    /// </summary>
    static string[] componentList =
    {
        "Fps"
    };

    static public void Init(GameObject owner)
    {
        if (null == owner)
        {
            return;
        }
        foreach (var component in componentList)
        {
            try
            {
                owner.AddComponent(Type.GetType(component));
            }
            catch (Exception e2)
            {
                Debug.LogError("AddComponent to GameObject Failed ! ScriptName:" + component + "," + e2.Data);
            }
        }
    }
}

public class StartScript : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        GameObject runtimes = transform.gameObject;
        MonoScriptManager.Init(runtimes);
    }
}
