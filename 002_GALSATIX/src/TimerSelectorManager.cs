/*
 * Keeps a list of timer items found by their handler delegates, with at most one item per handler.
 * Register creates an item with CallBackFinishSelector as its finish hook. That hook, also used by
 * the Remove methods, closes the item and takes it out of the list. RemoveAllSelectors closes
 * every item at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerSelectorManager : Singleton<TimerSelectorManager>
{
    private List<TimerSelectorItem> itemList = new List<TimerSelectorItem>();

    public TimerSelectorManager() { }

    public bool RegisterScheduledSelector(DelVoidPara voidParaSelector, uint scheduledCount, float scheduledTime, float delayTime = 0.0f, TimeType tmType = TimeType.TimeTypeUnity)
    {
        // Returns false without registering when an item already holds an equal delegate, so the
        // same handler cannot be scheduled twice at once.
        TimerSelectorItem item = GetScheduledSelectorItemBySelctor(voidParaSelector);
        if (item != null)
        {
            return false;
        }

        // The new item may already be running before it is added, since a System timer starts on
        // creation.
        item = new TimerSelectorItem(voidParaSelector, CallBackFinishSelector, tmType, scheduledCount, delayTime, scheduledTime);
        itemList.Add(item);
        return true;
    }

    public bool RegisterScheduledSelector(DelObjPara objParaSelector, object obj, uint scheduledCount, float scheduledTime, float delayTime = 0.0f, TimeType tmType = TimeType.TimeTypeUnity)
    {
        TimerSelectorItem item = GetScheduledSelectorItemBySelctor(objParaSelector);
        if (item != null)
        {
            return false;
        }

        item = new TimerSelectorItem(objParaSelector, CallBackFinishSelector, obj, tmType, scheduledCount, delayTime, scheduledTime);
        itemList.Add(item);
        return true;
    }

    public bool RegisterOnceSelector(DelVoidPara voidParaSelector, float delayTime = 0.0f, TimeType tmType = TimeType.TimeTypeUnity)
    {
        // A count of 1 and an interval of 0 make the item finish after its first tick, which comes
        // after delayTime.
        return RegisterScheduledSelector(voidParaSelector, 1, 0, delayTime, tmType);
    }

    public bool RegisterOnceSelector(DelObjPara objParaSelector, object obj, float delayTime = 0.0f, TimeType tmType = TimeType.TimeTypeUnity)
    {
        return RegisterScheduledSelector(objParaSelector, obj, 1, 0, delayTime, tmType);
    }

    public void RemoveScheduledSelector(DelVoidPara voidParaSelector)
    {
        TimerSelectorItem item = GetScheduledSelectorItemBySelctor(voidParaSelector);
        if (item != null)
        {
            // Removal takes the same path as normal completion: the item is closed before it
            // leaves the list, and the handler is not called again.
            CallBackFinishSelector(item);
        }
    }

    public void RemoveScheduledSelector(DelObjPara objParaSelector)
    {
        TimerSelectorItem item = GetScheduledSelectorItemBySelctor(objParaSelector);
        if (item != null)
        {
            CallBackFinishSelector(item);
        }
    }

    public void RemoveAllSelectors()
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited; null entries are
        // left in place.
        for (int i = itemList.Count - 1; i >= 0; i--)
        {
            if (itemList[i] != null)
            {
                itemList[i].Close();
                itemList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 调用完成后回调
    /// </summary>
    /// <param name="obj">回调参数[TimerSelectorItem]</param>
    private void CallBackFinishSelector(object obj)
    {
        TimerSelectorItem item = obj as TimerSelectorItem;
        if (item != null)
        {
            // Compares by reference and stops at the first match; an item not in the list, such as
            // one already removed, is ignored.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (item == itemList[i])
                {
                    item.Close();
                    itemList.RemoveAt(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 根据调用函数句柄获取相应TimerSelectorItem实例
    /// </summary>
    /// <param name="voidParaSelector"></param>
    /// <returns></returns>
    private TimerSelectorItem GetScheduledSelectorItemBySelctor(DelVoidPara voidParaSelector)
    {
        // Returns the first item whose void handler equals the argument, or null; the
        // object-handler overload below works the same way on the other event.
        foreach (var item in itemList)
        {
            if (item.IsVoidParaMethodInEventList(voidParaSelector))
            {
                return item;
            }
        }
        return null;
    }

    private TimerSelectorItem GetScheduledSelectorItemBySelctor(DelObjPara objParaSelector)
    {
        foreach (var item in itemList)
        {
            if (item.IsObjParaMethodInEventList(objParaSelector))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts only items still registered, since finished ones are removed from the list.
    /// </summary>
    public int GetCnt()
    {
        return itemList.Count;
    }
}
