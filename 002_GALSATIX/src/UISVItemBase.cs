/*
 * Base for scroll view items. OnInit runs once and adds or removes helper components according to
 * mask bits. Clicks arrive through OnItemEvent, which passes them to the self or sibling override.
 * Subclasses supply Refresh.
 */
using UnityEngine;

public  abstract class UISVItemBase : MonoBehaviour
{
    /// <summary>
    /// 保存被滚动控件的UIScrollView和UIDragScrollView脚本
    /// </summary>
    protected UIScrollView mSV;
    protected UIDragScrollView mDragSV;
    protected UISVItemOnClick mSVItemOnClick;
    /// <summary>
    /// Later OnInit calls are ignored, so the first scroll view and mask stay in effect.
    /// </summary>
    private bool mInited;

    public object mData;

    public abstract void Refresh();

    public Vector3 SizeVector = Vector3.zero;

    protected UISVItemBase()
    {

    }

    /// <summary>
    /// 以Component方式初始化本ITEM，
    /// bindingScriptsMask指向需要绑定的UIItem脚本;使用mask掩码值来设置;
    /// 是UIScrollView SetSVItemComponents()/RemoveSVItemComponents()掩码值的子集 
    /// </summary>
    /// <param name="sv"></param>
    /// <param name="bindingScriptsMask"></param>
    public virtual void OnInit(UIScrollView sv, int bindingScriptsMask)
    {
        if (!mInited)
        {
            mInited = true;
            mSV = sv;

            // Bit 1 controls UICenterOnClick, bit 2 drag scrolling and bit 4 the click sender. A
            // mask of 6 keeps drag and click and removes centring.
            if ((bindingScriptsMask & 1) != 0)
                Utils.AddComponentIfNotExist<UICenterOnClick> (this.gameObject);
            else
                Utils.ClearComponent<UICenterOnClick> (this.gameObject);

            if ((bindingScriptsMask & 2) != 0)
                mDragSV = Utils.AddComponentIfNotExist<UIDragScrollView> (this.gameObject);
            else
                Utils.ClearComponent<UIDragScrollView> (this.gameObject);

            if ((bindingScriptsMask & 4) != 0)
                mSVItemOnClick = Utils.AddComponentIfNotExist<UISVItemOnClick> (this.gameObject);
            else
                Utils.ClearComponent<UISVItemOnClick> (this.gameObject);

            // Drag input on the item then scrolls the scroll view given to OnInit.
            if (null != mDragSV)
            {
                mDragSV.scrollView = mSV;
            }
        }
    }

    /// <summary>
    /// SV子ITEM触发袋子控件点击事件
    /// </summary>
    /// <param name="go"></param>
    protected virtual void OnClickSibling(GameObject go)
    {
    }

    /// <summary>
    /// 点击自身ITEM
    /// </summary>
    protected virtual void OnClickSelf()
    {
    }

    /// <summary>
    /// 当自身ITEM被设为可见或者被Instantiate时候，OnEnable
    /// </summary>
    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public void ClickManual()
    {
        // This does nothing unless OnInit ran with bit 4 set.
        if (null != mSVItemOnClick)
            mSVItemOnClick.OnClickManual();
    }

    /// <summary>
    /// 点击事件由两个地方引发:ScrollView子ITEM引发和自己引发
    /// go为空表示自己引发，go非空表示ScrollItem子ITEM引发
    /// </summary>
    /// <param name="go"></param>
    public void OnItemEvent(GameObject go, eSVItemEventType type)
    {
        // A null go is ignored; a click on the item itself is detected by go being this item's own
        // GameObject.
        if (type == eSVItemEventType.CLICK && null != go)
        {
            if (go == this.gameObject)
            {
                this.OnClickSelf();
            }
            else
            {
                this.OnClickSibling(go);
            }
        }
    }
}
