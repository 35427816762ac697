/*
 * Base class for dialog panels. OnInit hides the panel. Show stores the arguments, activates the
 * panel, then calls the OnShow hook that subclasses override. Subclasses later read the stored
 * arguments through GetArgs, by a flat index or from a nested object array at one position. Update
 * forwards to OnUpdate on every call, and Update_1Sceond returns true unless a subclass overrides
 * it.
 */
using UnityEngine;

public class DialogBase : ComponentBase
{
    private object[] argsParam;

    public DialogBase(Transform tranf) : base(tranf)
    {

    }

    protected override void OnInit()
    {
        UIUtils.SetActive(gameObject, false);
    }

    public void Show(params object[] args)
    {
        // Stored before OnShow runs, so GetArgs already works inside OnShow.
        argsParam = args;
        UIUtils.SetActive(gameObject, true);
        OnShow(args);
    }

    protected virtual void OnShow(params object[] args)
    {
    }


    public virtual void OnOpenAnimFinish()
    {

    }

    public virtual bool Update_1Sceond()
    {
        return true;
    }

    /// <summary>
    /// 取参数
    /// </summary>
    protected T GetArgs<T>(int index)
    {
        // An index at or beyond the length gives default(T), such as null or 0. An element of
        // another type makes the cast throw.
        if (argsParam.Length > index)
        {
            return (T)argsParam[index];
        }
        return default(T);
    }

    /// <summary>
    /// 取二级参数
    /// </summary>
    protected object GetArgs(int id, int index)
    {
        // Reads argsParam[id] as an object array. For example, GetArgs(5, 1) returns the second
        // item of the array passed sixth to Show, or null when Show got fewer than six arguments.
        if (argsParam.Length < (id + 1))
        {
            return null;
        }
        object[] args = argsParam[id] as object[];
        if (args.Length < (index + 1))
        {
            return null;
        }

        return args[index];
    }

    protected virtual void OnUpdate()
    {

    }

    public void Update()
    {
        OnUpdate();
    }

    protected string FormatTime(int time)
    {
        string tempStr = string.Empty;
        // Picks the largest unit, with integer division dropping the rest. 7200 gives hours with
        // 2, 90 gives minutes with 1, and 45 gives seconds with 45.
        if (time >= 3600)
        {
            tempStr = Language.ValueForKey("Dialog_normalOk_hour", time / 3600);
        }
        else if (time >= 60)
        {
            tempStr = Language.ValueForKey("Dialog_normalOk_min", time / 60);
        }
        else
        {
            tempStr = Language.ValueForKey("Dialog_normalOk_sec", time);
        }
        return tempStr;
    }
}
