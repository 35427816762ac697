/*
 * Posts the scroll view item click event with this GameObject as its parameter, for an NGUI click
 * or a manual call.
 */
using UnityEngine;

/// <summary>
/// ScrollView Item点击发送统一事件的脚本
/// </summary>
public class UISVItemOnClick : MonoBehaviour
{
    private void OnClick()
    {
        SendClickEventMsg();
    }

    public void OnClickManual()
    {
        SendClickEventMsg();
    }

    private void SendClickEventMsg()
    {
        GameObjectParam param = new GameObjectParam(gameObject);
        EventManager.PostEvent(eEventDefine.EventType_ScrollviewItemClick, param);
    }
}
