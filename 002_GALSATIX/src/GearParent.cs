/*
 * Shared base for gear props. Awake caches the transform and GameObject, then calls OnAwake, which
 * subclasses override instead of Awake. GearEventParam carries a target event ID and an enable
 * flag.
 */
using UnityEngine;

public class GearEventParam : EventManager.EventParamInterface
{
    public int targetId;
    public bool gearEnable;
}
public abstract class GearParent : MonoBehaviour
{
    public int eventId;

    protected Transform _tranform;
    protected GameObject _gameobject;
    protected bool _btrigger = false;
    public const string targetTag = "Player";

    void Awake()
    {
        _tranform = this.transform;
        _gameobject = this.gameObject;
        OnAwake();
    }
    protected virtual void OnAwake()
    {
    }

    protected virtual void OnEnable()
    {
    }
    protected virtual void OnDisable()
    {
    }

}
