/*
 * Event payload naming a target GameObject with an integer type and a tag string; type_task is the
 * constant 1.
 */
using static EventManager;
using UnityEngine;

public class GameObjectEnabledParam : EventParamInterface
{
    public const int type_task = 1;

    public GameObject target;

    public int type;

    public string tag;

    public GameObjectEnabledParam (GameObject go, int type, string tag)
    {
        target = go;
        this.type = type;
        this.tag = tag;
    }
}
