/*
 * Event payload wrapping one GameObject, set by the constructor and writable afterwards.
 */
using static EventManager;
using UnityEngine;

public class GameObjectParam : EventParamInterface
{
    public GameObjectParam(GameObject go) { paramGo = go; }
    
    public GameObject paramGo
    {
        get;
        set;
    }
};
