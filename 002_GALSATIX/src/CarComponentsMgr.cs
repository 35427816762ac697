/*
 * Shows or hides child effect objects on one car in response to car-component change events. While
 * enabled, the manager is registered for those events. ProcessEvent looks up the "Flares" and
 * "ChimneySmoke" children on first use, then ResponseComponents drops any event whose car ID
 * differs from CarUniqueID. SetComponentOperationType then switches the matching child on or off.
 * CarComponentParam carries the target car ID, the component kind and whether to activate or
 * deactivate it.
 */
using UnityEngine;

public class CarComponentParam : EventManager.EventParamInterface
{
    public ulong CarUniqueID;
    public eCarComponentOperationType CarComponentOpeType;
    public eCarComponentType CarComponentType;
}

public class CarComponentsMgr : MonoBehaviour, EventManager.EventProcessInterface
{
    public ulong CarUniqueID;
    GameObject mFlaresGo;
    GameObject mChimneyGo;

    void Awake()
    {
    }

    /// <summary>
    /// Caches the two children on first use; if a lookup leaves a field null, it is tried again on
    /// the next event, so children added later are still found.
    /// </summary>
    void Init()
    {
        if (null == mFlaresGo)
        {
            mFlaresGo = Utils.FindGameObject(this.transform, "Flares");
        }
        if (null == mChimneyGo)
        {
            mChimneyGo = Utils.FindGameObject(this.transform, "ChimneySmoke");
        }
    }

    private void OnEnable()
    {
        // 注册部件变更事件
        EventManager.RegisterEvent(eEventDefine.EventType_CarComponentChange, this);
    }

    private void OnDisable()
    {
        // 反注册部件变更事件
        EventManager.UnRegisterEvent(eEventDefine.EventType_CarComponentChange, this);
    }

    /// <summary>
    /// Every registered manager gets this event; only the manager whose CarUniqueID matches the
    /// param applies the change.
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt == eEventDefine.EventType_CarComponentChange)
        {
            Init();
            // The "as" cast yields null for any other parameter type, and ResponseComponents
            // ignores null.
            ResponseComponents(param as CarComponentParam);
        }
    }

    private void ResponseComponents(CarComponentParam ccp)
    {
        if (ccp == null || ccp.CarUniqueID != CarUniqueID)
        {
            return;
        }

        // Component types other than Flare and ChimneySmokeParticle fall through with no effect.
        switch (ccp.CarComponentType)
        {
            case eCarComponentType.Flare:
                {
                    SetComponentOperationType(mFlaresGo, ccp.CarComponentOpeType);
                    break;
                }
            case eCarComponentType.ChimneySmokeParticle:
                {
                    SetComponentOperationType(mChimneyGo, ccp.CarComponentOpeType);
                    break;
                }
        }
    }

    private void SetComponentOperationType(GameObject go, eCarComponentOperationType ccoType)
    {
        // A child that was never found makes the event a no-op.
        if (null == go)
        {
            return;
        }

        // Operation types other than Active and Inactive leave the object as it is.
        switch (ccoType)
        {
            case eCarComponentOperationType.Active:
                {
                    Utils.SetGameObjectActive(go, true);
                    break;
                }
            case eCarComponentOperationType.Inactive:
                {
                    Utils.SetGameObjectActive(go, false);
                    break;
                }
        }
    }
}
