/*
 * Shows stunt notifications driven by car control events. OnNetEvent opens an entry when one of
 * the listed stunts begins and closes it when it ends, with at most one entry per type. _dicNews
 * and _listNews hold the same entries: the dictionary is looked up by type, the list is used for
 * position logic. Entries come from a queue pool of clones of the stunt_anim child, parked far
 * off-screen when free. A new entry shifts the existing ones down, and once three already exist
 * one of them is evicted. Update refreshes value text from the local car until ClearDataComponent
 * sets isFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特技动画合集
/// </summary>
public class UIFightStuntPack : ComponentBase
{
    #region 数据参数

    /// <summary>
    /// Template object that Get clones; it is itself parked off-screen.
    /// </summary>
    private GameObject _obj_prefab;
    private List<UIFightStuntAnimPack> _listNews;
    private Dictionary<ECarControlType, UIFightStuntAnimPack> _dicNews;
    private Character_Me _Me;

    private bool  isFinish;

    /// <summary>
    /// Free entries waiting to be reused; Get takes from here before cloning.
    /// </summary>
    private Queue<UIFightStuntAnimPack> freeQueue = new Queue<UIFightStuntAnimPack>();
    #endregion

    #region 构造
    public UIFightStuntPack(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit() {
        _Me = ControlManager.GetControl<InGamingControl>().sceneModel._MySelf;
        _listNews = new List<UIFightStuntAnimPack>();
        _dicNews = new Dictionary<ECarControlType, UIFightStuntAnimPack>();
        _obj_prefab = UIUtils.FindGameObectByChild(transform, "stunt_anim");
        // Moves the template out of view, because it remains a live child.
        _obj_prefab.transform.localPosition = new Vector3(100000,100000,0);
        // Creates one clone up front and puts it straight into the pool.
        Relesae(Get());
        isFinish = false;
    }

    /// <summary>
    /// Sends every open entry straight back to the pool without its exit tween. OnDelete does not
    /// touch _dicNews, so the loop can enumerate it safely.
    /// </summary>
    public override void Hide()
    {
        foreach (var item in _dicNews)
        {
            item.Value.OnDelete();
        }
        _listNews.Clear();
        _dicNews.Clear();
    }

    public void Update()
    {
        if (isFinish) return;
        OnRefresh();
    }

    /// <summary>
    /// Stunt types not listed are ignored; a begin event opens an entry and an end event closes it.
    /// </summary>
    public void OnNetEvent(CarControlParam param) {
        if (isFinish) return;
        switch (param._eType) {
            case ECarControlType.eCarControl_Drifting: //漂移
            case ECarControlType.eCarControl_RiseSky: //飙天
            case ECarControlType.eCarControl_CityDestroy://毁坏
            case ECarControlType.eCarControl_CastDown://索降
            case ECarControlType.eCarControl_FreeHit://挪车
            case ECarControlType.eCarControl_TrafficControl://车流
            case ECarControlType.eCarControl_TrafficParalysis://拥堵
            case ECarControlType.eCarControl_PefectDrive://完美过弯
            case ECarControlType.eCarControl_HorizontalRoll://横滚
            case ECarControlType.BarrelRoll://大绕圈
            {
                if (param._bActionBegin)
                {
                    AddNews(param._eType, string.Empty);
                }
                else
                {
                    CloseNews(param._eType);
                }
                break;
            }
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // From here on, Update and OnNetEvent return at once.
        isFinish = true;
        _dicNews.Clear();
        for (int i = 0, max = _listNews.Count; i < max; i++)
        {
            _listNews[i].ClearDataComponent();
            _listNews[i] = null;
        }
        _listNews.Clear();
        _listNews = null;

        _dicNews = null;
    }
    #endregion

    #region 功能接口
    /// <summary>
    /// Returns false for a type that is already shown. MoveNext runs before the new entry is
    /// registered, so it only shifts entries that already exist.
    /// </summary>
    private bool AddNews(ECarControlType type, string value)
    {
        if (_dicNews.ContainsKey(type)) return false;
        UIFightStuntAnimPack pack = Get();
        MoveNext();
        pack.Show(value, type);
        addNews(type, pack);
        return true;
    }
    //开始移动
    private void MoveNext()
    {
        // Picks a layout step by the number of entries open before the new one arrives.
        if (_dicNews == null || _dicNews.Count < 1) return;
        if (_dicNews.Count == 1)
        {
            state_1();
            return;
        }
        if (_dicNews.Count == 2)
        {
            state_2();
            return;
        }
        // Sorting descends by iMoveCount, so index 0 is the entry moved furthest down. Only the
        // three-or-more case sorts; the smaller cases use insertion order.
        _listNews.Sort((t1, t2) => { return t2.iMoveCount.CompareTo(t1.iMoveCount); });

        if (_dicNews.Count >= 3)
        {
            state_3();
            return;
        }

        
    }

    /// <summary>
    /// Removes the entry from both collections at once, so the same type can reopen while the old
    /// entry is still fading out.
    /// </summary>
    private bool CloseNews(ECarControlType type)
    {
        if (!_dicNews.ContainsKey(type)) return false;
        UIFightStuntAnimPack pack = _dicNews[type];
        pack.CloseTween();
        remove(type, pack);
        return true;
    }

    /// <summary>
    /// Pulls each open stunt's live value from the local car. A value of -1 skips that entry.
    /// Drifting and RiseSky use one decimal place. The text goes through the localization key
    /// typeName + "_D", for example "eCarControl_Drifting_D".
    /// </summary>
    private void OnRefresh()
    {
        if (_dicNews.Count <= 0) return;
        foreach (var item in _dicNews)
        {
            float stateValue = _Me.GetStateValue(item.Key);
            if (stateValue == -1) continue;
            string strText = null;
            switch (item.Key)
            {
                case ECarControlType.eCarControl_Drifting:
                    strText = stateValue.ToString("0.0");
                    break;
                case ECarControlType.eCarControl_RiseSky:
                    strText = stateValue.ToString("0.0");
                    break;
                default:
                    strText = stateValue.ToString();
                    break;
            }
            strText = Language.ValueForKey(item.Key + "_D", strText);
            // Changes only the entry's label, not the dictionary being enumerated.
            _dicNews[item.Key].UpdateDistance(strText);
        }
    }

    private void addNews(ECarControlType type, UIFightStuntAnimPack anim)
    {
        _listNews.Add(anim);
        _dicNews.Add(type, anim);
    }

    private void remove(ECarControlType type, UIFightStuntAnimPack anim)
    {
        _listNews.Remove(anim);
        _dicNews.Remove(type);
    }
    #endregion

    #region 移动组合
    /// <summary>
    /// A single existing entry slides down once to make room; if it has already moved, it stays.
    /// </summary>
    private void state_1()
    {
        UIFightStuntAnimPack pack = _listNews[0];
        if (pack.iMoveCount > 0) return;
        pack.MoveNext();
    }

    /// <summary>
    /// If the first entry has moved once, both entries slide down; otherwise only an unmoved second
    /// entry slides. Example: A moves when B arrives, so when C arrives A has count 1 and both A
    /// and B move.
    /// </summary>
    private void state_2()
    {
        UIFightStuntAnimPack pack = _listNews[0];
        if (pack.iMoveCount == 1)
        {
            pack.MoveNext();
            _listNews[1].MoveNext();
            return;
        }
        pack = _listNews[1];
        if (pack.iMoveCount == 0)
        {
            pack.MoveNext();
            return;
        }
    }


    //1）	总体规则：中间或者底部位置的特技需要往上移动，且进入到第二个位置，之前位于第二位置的条目进入到第三个位置
    //2）	位置一”漂移”剩余XX米和”横滚”剩余XX米不移动。这些类型的移动有偏差
    private void state_3()
    {
        //进入顺序
        for (int i = 0;i < 3; i++)
        {
            // First pass: among the first three sorted entries, evict the first whose type is not
            // Drifting, RiseSky, BarrelRoll or HorizontalRoll.
            UIFightStuntAnimPack item = _listNews[i];
            if(!checkMove(item._eType))
            {
                continue;
            }
            moveItem(item, i);
            return;
        }
        //3）	位置一为”索降”时需要移动。
        for (int i = 0; i < 3; i++)
        {
            // Second pass: BarrelRoll and HorizontalRoll may now be evicted; Drifting and RiseSky
            // still may not.
            UIFightStuntAnimPack item = _listNews[i];
            if (!checkMove2(item._eType))
            {
                continue;
            }
            moveItem(item, i);
            return;
        }
        // All three are Drifting or RiseSky, so the entry at index 0 is evicted anyway.
        moveItem(_listNews[0], 0);
    }

   /// <summary>
   /// Entries after the evicted index slide down to fill the gap. Evicting 0 moves 1 and 2,
   /// evicting 1 moves 2, and evicting 2 moves none. The entry then leaves both collections and
   /// plays its exit tween.
   /// </summary>
   private void moveItem(UIFightStuntAnimPack item,int i)
    {
        if (i == 0)
        {
            _listNews[1].MoveNext();
            _listNews[2].MoveNext();
        }
        if (i == 1)
        {
            _listNews[2].MoveNext();
        }
        remove(item._eType, item);
        item.CloseTween();
    }
   
    //真正需要移动可以return true
    private bool checkMove(ECarControlType type)
    {
        // false keeps an entry in place during the first eviction pass.
        if(type== ECarControlType.eCarControl_Drifting)
        {
            return false;
        }
        if (type == ECarControlType.eCarControl_RiseSky)
        {
            return false;
        }
        if(type== ECarControlType.BarrelRoll)
        {
            return false;
        }
        if(type== ECarControlType.eCarControl_HorizontalRoll)
        {
            return false;
        }

        return true;
    }
    //和checkMove的区别：索降参与了移动,需要移动可以return true
    private bool checkMove2(ECarControlType type)
    {
        // Excludes only Drifting and RiseSky, so rolls can be evicted in the second pass.
        if (type == ECarControlType.eCarControl_Drifting)
        {
            return false;
        }
        if (type == ECarControlType.eCarControl_RiseSky)
        {
            return false;
        }
      
        return true;
    }
    #endregion

    #region 对象管理
    /// <summary>
    /// A pooled entry is moved back to its local origin; otherwise a new clone of the template is
    /// made under this object.
    /// </summary>
    private UIFightStuntAnimPack Get()
    {
        UIFightStuntAnimPack pack=null;

        if (freeQueue.Count > 0)
        {
            pack = freeQueue.Dequeue();
            pack.transform.localPosition = Vector3.zero;
        }
        else
        {
            pack = new UIFightStuntAnimPack(NGUITools.AddChild(gameObject, _obj_prefab).transform, this);
        }
        return pack;
    }
    /// <summary>
    /// Parks the entry off-screen and queues it for reuse. It is called from OnInit and from each
    /// entry's OnDelete.
    /// </summary>
    public void Relesae(UIFightStuntAnimPack pack)
    {
        pack.transform.localPosition = new Vector3(100000, 100000, 0);
        freeQueue.Enqueue(pack);
    }
    #endregion
}
