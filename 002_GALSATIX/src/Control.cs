/*
 * Caches the Model instance and a new timer handle in PostInit, and on every Update call refreshes
 * the shared GameObjectIDManager time stamp.
 */
using UnityEngine;

public class Control : ControlBase, EventManager.EventProcessInterface
{
    private Model _model;
    private vp_Timer.Handle connect_handle;
    public override void PostInit()
    {
        base.PostInit();
        connect_handle = new vp_Timer.Handle();
        _model = ModelManager.GetModel<Model>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {

    }

    public override void Update()
    {
        Singleton<GameObjectIDManager>.Instance.UpdateTimeStamp();
    }

    #region 连接网络
    public void ConnectNet()
    {

    }
    public void tryConnect()
    {

    }
    #endregion
}
