/*
 * Posts an EventType_GameObjectEnable event carrying this GameObject, type and tag whenever the
 * object is enabled or disabled; both transitions post the same event type.
 */
using UnityEngine;

public class CheckEnabled : MonoBehaviour
{
    public int type;
    public string tag;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        //查看是否在激活状态
        GameObjectEnabledParam param = new GameObjectEnabledParam(gameObject, type, tag);
        EventManager.PostEvent(eEventDefine.EventType_GameObjectEnable, param);
    }

    void OnDisable()
    {
        //查看是否在关闭状态
        GameObjectEnabledParam param = new GameObjectEnabledParam(gameObject, type, tag);
        EventManager.PostEvent(eEventDefine.EventType_GameObjectEnable, param);
    }
}
