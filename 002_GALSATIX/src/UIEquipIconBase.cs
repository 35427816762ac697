/*
 * Fills an item icon widget from the item table and keeps its effects, render order and background
 * atlas in step. A Show method first sets the layout values for its size. InitCommon then loads
 * the table row into baseData and writes the name and count labels, and SetItemIcon picks a car,
 * blueprint or plain sprite picture from that row. Only the big and middle path also swaps the
 * background atlas, plays the effects and assigns render queues. These are all offset from the
 * base that SetStyle stores, so SetStyle belongs before ShowBigBK. closeEffect undoes the effects
 * and the atlas swap, and a click may run a one-shot callback and open a detail panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipIconBase : ComponentBase
{
    #region Memeber
    private enum EquipIconType
    {
        Big = 0,
        Middle = 1,
        Small = 2,
    }

    /// <summary>
    /// Set by each Show method and read by SetItemIcon to place car pictures; Big and Middle share
    /// one layout there.
    /// </summary>
    private EquipIconType etype;

    private UISprite icon_background;
    private UISprite icon_equip;
    private UISprite icon_count;
    private UISprite icon_top;
    private UISprite icon_qulity;
    private UISprite icon_car_bg;
    private UISprite icon_car_qulity;
    private LoadTextureUI loadUI;
    private UILabel label_quality;
    private UIScrollText label_name;
    private UILabel label_count;
    private Transform tranf_car;
    private UISprite icon_applay;
    private GameObject obj_fengwo_ef;
    private GameObject obj_kapai_eff;
    //私有数据
    private Vector3 carlocalPos;
    /// <summary>
    /// With carlocalPos, these layout values are written by the Show methods and read only in
    /// SetItemIcon's blueprint branch, so a Show method must set them before SetItemIcon runs.
    /// </summary>
    private Vector3 carlocalScale;
    private Vector3 qulitylocalPos;
    private Vector3 carbgPos;
    private Vector3 carbgScale;
    /// <summary>
    /// Amount to display; 0 hides the count label, and OnClick sends values of 0 or below as 0.
    /// </summary>
    private int iCount = 0;

    //特效
    private EEquipStyle equipStyle;
    /// <summary>
    /// Base render queue from SetStyle; the background, effects and picture parts are drawn at
    /// fixed offsets above it.
    /// </summary>
    private int renderQueue;
    /// <summary>
    /// Guards playEffect so repeated calls do nothing until closeEffect or ClearEffect clears it.
    /// </summary>
    private bool startEffect;
    private EItem_Quality eQulity;
    /// <summary>
    /// Card effects loaded per quality and kept for reuse when the icon shows another item;
    /// closeEffect destroys and empties them.
    /// </summary>
    private Dictionary<EItem_Quality, GameObject> dic_kapai_effect = new Dictionary<EItem_Quality, GameObject>();
    private float effectScale;
    /// <summary>
    /// One-shot click callback: OnClick runs it once and then clears it.
    /// </summary>
    private System.Action<UIEquipIconBase> actionCall;
    bool bShowDetails;
    bool isRemoveDepth;
    UIAtlas cacheAtlas;
    bool keepColor;
    /// <summary>
    /// Shared by every icon instance: one copied atlas with its own material. oldAtlasUsers counts
    /// the icons whose background draws from it; closeEffect destroys it when the last one gives it up.
    /// </summary>
    public static UIAtlas oldAtlas;
    static int oldAtlasUsers;
    bool keepNamePos;
    #endregion

    #region Props
    public ItemBaseData baseData { get; private set; }
    #endregion
    public UIEquipIconBase(Transform tranf):base(tranf)
    {
    }

    #region Method

    /// <summary>
    /// Dropping baseData makes the next BeChanged return true, so the caller sets the icon up
    /// again.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        baseData = null;
        cacheAtlas = null;
    }
    protected override void OnInit()
    {
        // ShowBigBK and closeEffect use icon_background directly, and SetItemIcon uses tranf_car,
        // icon_car_qulity and icon_car_bg directly for car and blueprint items, so those children
        // must exist for those paths.
        icon_background = UIUtils.FindComponentByChild<UISprite>(transform, "background");
        icon_equip =  UIUtils.FindComponentByChild<UISprite>(transform, "icon_equip");
        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "label_count");
        label_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "label_name");
        label_quality = UIUtils.FindComponentByChild<UILabel>(transform, "label_qulity");
        icon_count = UIUtils.FindComponentByChild<UISprite>(transform, "icon_count");
        icon_top = UIUtils.FindComponentByChild<UISprite>(transform, "icon_top");
        icon_qulity = UIUtils.FindComponentByChild<UISprite>(transform, "icon_quality");
        tranf_car = UIUtils.FindComponentByChild<Transform>(transform, "img_picture");
        icon_car_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_car_bg");
        icon_car_qulity = UIUtils.FindComponentByChild<UISprite>(transform, "icon_car_qulity");
        icon_applay = UIUtils.FindComponentByChild<UISprite>(transform, "icon_applay");
        loadUI = new LoadTextureUI(transform);
        bShowDetails = false;
        if (icon_background != null)
        {
            // Captured once here so closeEffect can put the original atlas back after ShowBigBK
            // swaps in the shared copy.
            cacheAtlas = icon_background.atlas;
        }

        UIEventListener.Get(gameObject).onClick = OnClick;
    }

    /// <summary>
    /// Must run before ShowBigBK: renderQueue is the base for every offset in resetQueue and the
    /// effect methods, scale sizes both effects, and isRemove lets ShowBigBK move the background
    /// onto the shared atlas copy.
    /// </summary>
    public void SetStyle(EEquipStyle style,int renderQueue,float scale,bool isRemove = false)
    {
        equipStyle = style;
        this.renderQueue = renderQueue;
        effectScale = scale;
        isRemoveDepth = isRemove;
    }

    /// <summary>
    /// 标题文字不需要调整位置（位置过高等，因为会压住外框）
    /// </summary>
    public void KeepNamePos()
    {
        keepNamePos = true;
    }
    #region 显示
    /// <summary>
    /// 小图标显示
    /// </summary>
    /// <param name="iTableId"></param>
    /// <returns></returns>
    public bool ShowSmallIcon(int iTableId, int count = 0, int fontSize = 16, bool keepColor = false)
    {
        // The small path sets layout and labels only; it plays no effects and assigns no render
        // queues.
        etype = EquipIconType.Small;

        this.keepColor = keepColor;
        iCount = count;

        //不要图标
        UIUtils.SetActive(icon_applay,false);

        //装备数据
        carlocalPos = new Vector3(-3, -4, 0);
        // Small blueprint layout: the car at 0.6 scale sits over a 0.7-scale background, with the
        // tire badge pinned top-left at (-30, 39).
        carbgPos = new Vector3(0f, -2f, 0);
        carlocalScale = new Vector3(0.6f,0.6f,0.6f);
        carbgScale = new Vector3(0.7f, 0.7f, 0.7f);

        qulitylocalPos = new Vector3(-30, 39, 0f);
        if (icon_car_qulity != null)
        {
            icon_car_qulity.pivot = UIWidget.Pivot.TopLeft;
        }


        // Font sizes of 8 or below leave the label's own size.
        if (label_count != null && fontSize > 8)
        {
            label_count.fontSize = fontSize;
        }
        // InitCommon must come before SetItemIcon, which reads the baseData it loads.
        InitCommon(iTableId);

        SetItemIcon();

        if (null == baseData)
        {
            return false;
        }

        UIUtils.SetData(icon_background, GlobalArtResName.GetEquipSmallIconBG((EItem_Quality)baseData._iColor));
        // For example, _iColor 2 selects itemframe_smalltop_qua03.
        UIUtils.SetData(icon_qulity, "itemframe_smalltop_qua0" + (baseData._iColor + 1));

        return true;
    }
    /// <summary>
    /// 大图标显示
    /// </summary>
    /// <param name="iTableId"></param>
    /// <returns></returns>
    public bool ShowBigBK(int iTableId,int count = 0)
    {
        etype = EquipIconType.Big;

        //装备图标
        iCount = count;

        //不要图标
        UIUtils.SetActive(icon_applay, false);

        // The background's own height picks the layout: at y = -20 the car, its background and the
        // tire badge sit lower than in the other variant.
        if (icon_background.transform.localPosition.y == -20f)
        {
            carlocalPos = new Vector3(10f, -19f, 0);
            carbgPos = new Vector3(0f, -14, 0);
            qulitylocalPos = new Vector3(-50, 48.4f, 0f);
        }
        else
        {
            carlocalPos = new Vector3(10f, -12, 0);
            carbgPos = new Vector3(0f, -7, 0);
            qulitylocalPos = new Vector3(-50, 54f, 0f);
        }

        //共同属性
        carlocalScale = Vector3.one;
        carbgScale = Vector3.one;
        // Big icons centre the tire badge, where small ones pin its top-left corner.
        if (icon_car_qulity != null)
        {
            icon_car_qulity.pivot = UIWidget.Pivot.Center;
        }

        InitCommon(iTableId);

        SetItemIcon();

        if (null == baseData)
        {
            return false;
        }

        // Only with isRemove from SetStyle and a captured original atlas. The first icon makes the
        // shared copy, and later icons join it, each counted once so closeEffect can tell when the
        // last one leaves.
        if (isRemoveDepth && cacheAtlas != null)
        {
            if (oldAtlas != null)
            {
                if (icon_background.atlas != oldAtlas)
                {
                    oldAtlasUsers++;
                }
                icon_background.atlas = oldAtlas;
            }
            else
            {
                oldAtlas = GameObject.Instantiate<UIAtlas>(cacheAtlas);
                // A new material instance, so changes made to the copy's material leave the
                // original atlas's material as it was.
                oldAtlas.spriteMaterial = new Material(oldAtlas.spriteMaterial);
                GameObject.DontDestroyOnLoad(oldAtlas);
                icon_background.atlas = oldAtlas;
                // Users of a copy dropped at a scene load are not counted for the new one.
                oldAtlasUsers = 1;
            }
            
        }
        //背景改成大图标的
        UIUtils.SetSprite(icon_background, GlobalArtResName.GetEquipBigIconBG((EItem_Quality)baseData._iColor), true);

        // For example, _iColor 2 selects itemframe_bigtop_qua03.
        UIUtils.SetSprite(icon_qulity, "itemframe_bigtop_qua0" + (baseData._iColor + 1), true);


        //特效
        playEffect();
        //显示面板队列

        resetQueue();

        return true;
    }

    public bool ShowMidBK(int iTableId, int count = 0)
    {
        etype = EquipIconType.Middle;
        // ShowBigBK sets etype to Big again, and SetItemIcon handles Big and Middle in the same
        // case.
        ShowBigBK(iTableId, count);
       
        return true;
    }

    public void SetCount(string count)
    {
        // Overwrites whatever InitCommon wrote, in black NGUI colour tags, without showing or
        // hiding icon_count.
        UIUtils.SetText(label_count , "[000000]{0}[-]",new object[]{count});
    }
    #endregion

    public void SetAction(System.Action<UIEquipIconBase> iconBase)
    {
        actionCall = iconBase;
    }

    public void ShowRedDot(bool state)
    {
        // The dot is icon_applay; both Show methods hide it, so call this after them.
        UIUtils.SetActive(icon_applay , state);
    }

    #region 特效
    /// <summary>
    /// 调取特效（随便调取这个顺序不会乱）
    /// </summary>
    public void playEffect()
    {
        if (startEffect)
        {
            return;
        }

        startEffect = true;
        playFengWoEff();

        // Normal also plays the card effect; Warehouse keeps only the fengwo effect.
        switch(equipStyle)
        {
            case EEquipStyle.Normal:
                playKaPaiEff();
                break;
            case EEquipStyle.Warehouse:
                break;
        }
 
    }
/// <summary>
/// Destroys every cached effect and puts the original atlas back; an icon that drew from the shared
/// atlas copy gives it up, and the last one to do so destroys it. Call ShowBigBK again before
/// showing effects.
/// </summary>
public void closeEffect()
{
    startEffect = false;
    UIUtils.Destory(obj_fengwo_ef);
    UIUtils.Destory(obj_kapai_eff);

    foreach (var item in dic_kapai_effect)
    {
        UIUtils.Destory(item.Value);
    }

    dic_kapai_effect.Clear();

    // Checked before the atlas is put back, since afterwards the background no longer points at
    // the copy.
    bool onCopy = oldAtlas != null && icon_background.atlas == oldAtlas;
    icon_background.atlas = cacheAtlas;
    if (onCopy && --oldAtlasUsers == 0)
    {
        UIUtils.Destory(oldAtlas.gameObject);
        oldAtlas = null;
    }
}

/// <summary>
/// 特效是粒子的时候会有残像
/// </summary>
public void ClearEffect()
{
    // Hides the objects but keeps them, so the next playEffect reactivates the same ones instead
    // of loading new ones.
    startEffect = false;

    UIUtils.SetActive(obj_fengwo_ef , false);
    UIUtils.SetActive(obj_kapai_eff , false);
}

public void MoveEffectAway()
{
    //隐藏特效
    if (obj_fengwo_ef != null)
    {
        // The effects stay active and startEffect stays set, so playEffect returns early until a
        // reset.
        UIUtils.SetLocalPosition(obj_fengwo_ef.transform, new Vector3(10000, 10000, 10000));
    }

    if (obj_kapai_eff != null)
    {
        UIUtils.SetLocalPosition(obj_kapai_eff.transform, new Vector3(10000, 10000, 10000));
    }
}

public void HideEffect()
{
    // Unlike ClearEffect, this pair leaves startEffect as it is.
    UIUtils.SetActive(obj_fengwo_ef , false);
    UIUtils.SetActive(obj_kapai_eff , false);
}

public void ShowEffect()
{
    UIUtils.SetActive(obj_fengwo_ef , true);
    UIUtils.SetActive(obj_kapai_eff , true);
}
#endregion


public void SetShowDetails(bool bShow)
{
    bShowDetails = bShow;
}

public override void OnClick(GameObject go)
{
    base.OnClick(go);

    // The callback is cleared after one call, so SetAction must be called again for the next
    // click.
    if (actionCall != null)
    {
        actionCall(this);
        actionCall = null;
    }

    // Reads baseData, so a Show call must have succeeded before a detail click; counts of 0 or
    // below are sent as 0.
    if (bShowDetails)
    {
        if (TableInit.Gift.CheckIsItemGift(baseData._ItemId))
        {
            stItemInfo giftItem = new stItemInfo();
            giftItem._iItemId = baseData._ItemId;

            if (iCount > 0)
            {
                giftItem._iItemNum = iCount;
            }
            else
            {
                giftItem._iItemNum = 0;
            }
            Singleton<GUIManager>.Instance.ShowPanel<UIBuyView>(giftItem, EShowBtn_Type.Btn_Type_OK, 0, null);
        }
        else
        {
            stItemInfo item = new stItemInfo();
            item._iItemId = baseData._ItemId;

            if (iCount > 0)
            {
                item._iItemNum = iCount;
            }
            else
            {
                item._iItemNum = 0;
            }

            Singleton<GUIManager>.Instance.ShowPanel<UIBuyView>(item, EShowBtn_Type.Btn_Type_OK, 0, null);
        }
    }
}
#endregion

#region Property
public bool BeChanged(int iTableId, int count)
{
    //物品为0时代表还未初始化，需要重新初始化
    if(baseData == null)
    {
        return true;
    }
    // True when no item is loaded yet or when either the id or the count differs: after showing id
    // 5 with count 3, (5, 3) gives false and (5, 4) gives true.
    return (iTableId.Equals(baseData._ItemId) && count.Equals(iCount)) == false;
}
#endregion

#region Private

/// <summary>
/// Loaded once and then reused; each call reapplies render queue base + 22, the effect scale and
/// the active state.
/// </summary>
void playFengWoEff()
{
    if (obj_fengwo_ef == null)
    {
        obj_fengwo_ef = GlobalUI.LoadUIFX(gameObject, "fx_fengwo_ef");
    }

    if (obj_fengwo_ef != null)
    {
        GlobalUI.AddRenderQueue(obj_fengwo_ef, renderQueue + 22);
        obj_fengwo_ef.transform.localScale = Vector3.one * effectScale;
        UIUtils.SetActive(obj_fengwo_ef, true);
    }
}

/// <summary>
/// The card effect starts at Gold quality; below it the current object is hidden and dropped from
/// the field but kept in dic_kapai_effect.
/// </summary>
void playKaPaiEff()
{
    //特效
    if (baseData._Quality < EItem_Quality.EItem_Quality_Gold)
    {
        //此道具无特效
        UIUtils.SetActive(obj_kapai_eff, false);
        obj_kapai_eff = null;
    }
    else if (obj_kapai_eff != null && eQulity == baseData._Quality)
    {
        // Same quality as the current effect: reuse it with queue base + 23 and reapply its scale
        // and position.
        UIUtils.SetActive(obj_kapai_eff, true);
        GlobalUI.AddRenderQueue(obj_kapai_eff, renderQueue + 23);

        if (obj_kapai_eff != null)
        {
            obj_kapai_eff.transform.localScale = Vector3.one * effectScale;
            obj_kapai_eff.transform.localPosition = new Vector3(0, -18, 0f);
        }

    }
    else
    {
        // Otherwise hide the current one and switch to the cached effect for this quality, or load
        // fx_kapai_ef_ followed by the quality's integer value. A cached effect is only
        // reactivated; its queue, scale and position stay as when it was loaded.
        UIUtils.SetActive(obj_kapai_eff, false);
        if (dic_kapai_effect.ContainsKey(baseData._Quality))
        {
            obj_kapai_eff = dic_kapai_effect[baseData._Quality];
            UIUtils.SetActive(obj_kapai_eff, true);
        }
        else
        {
            obj_kapai_eff = GlobalUI.LoadUIFX(gameObject, "fx_kapai_ef_" + ((int)baseData._Quality));
            GlobalUI.AddRenderQueue(obj_kapai_eff, renderQueue + 23);
            if (obj_kapai_eff != null)
            {
                obj_kapai_eff.transform.localScale = Vector3.one * effectScale;
                obj_kapai_eff.transform.localPosition = new Vector3(0, -18, 0f);
            }
        }

        if (!dic_kapai_effect.ContainsKey(baseData._Quality))
        {
            dic_kapai_effect.Add(baseData._Quality, obj_kapai_eff);
        }
    }
}

void resetQueue()
{
    // Draw order from the base: background 21, fengwo effect 22, card effect 23, car background,
    // tire badge, item sprite and car picture 24 to 27, top and count icons 30, labels 35 to 37.
    // With base 3000 the background gets 3021 and the item sprite 3026, so both effects draw
    // between them.
    GlobalUI.AddUIRenderQueue(icon_background , renderQueue + 21);
    GlobalUI.AddUIRenderQueue(icon_car_bg , renderQueue + 24);
    GlobalUI.AddUIRenderQueue(icon_car_qulity,renderQueue + 25);
    GlobalUI.AddUIRenderQueue(icon_equip , renderQueue + 26);
    GlobalUI.AddUIRenderQueue(tranf_car , renderQueue + 27);
    GlobalUI.AddUIRenderQueue(icon_top , renderQueue + 30);
    GlobalUI.AddUIRenderQueue(icon_count,renderQueue + 30);
    GlobalUI.AddUIRenderQueue(label_quality , renderQueue + 35);
	if (label_name != null)
	{
		label_name.setRenderQueue(renderQueue+36);
	}
    GlobalUI.AddUIRenderQueue(label_count , renderQueue + 37);
}

void InitCommon(int iTableId)
{

    //居中
    if (label_name && label_name && !keepNamePos)
    {
        label_name.SetLabelNumCenter();
    }

    // When the row is missing, the icon is hidden and baseData is null; the ShowXxx callers then
    // return early.
    baseData = TableInit.ItemsInfo[iTableId];
    if (null == baseData)
    {
        UIUtils.SetActive(gameObject ,false);
        return;
    }

    UIUtils.SetActive(gameObject , true);

    //数量显示规则
    if(iTableId < 100)
    {
        //直接显示数字. 该规则下, 显示时会自动转整数量物品的数量, 同时追加前缀 和 后缀,目前直接写在XML里
        string strCount = string.Empty;
        // Ids below 100 show large amounts in units of ten thousand: 25000 becomes 25000 / 10000 =
        // 2 in integer division, passed to the moneyFormat text; 9999 is shown as written.
        if (iCount < 10000)
        {
            strCount = iCount.ToString();
        }
        else
        {
            strCount = Language.ValueForKey("moneyFormat", Mathf.FloorToInt(iCount / 10000));
        }

        UIUtils.SetActive(icon_count, true);
        // keepColor picks the plain x{0} format; otherwise the Activity_tip_rewardNum format is
        // used.
        if (keepColor)
        {
               UIUtils.SetText(label_count,"x{0}",new object[]{strCount});
        }
        else
        {
             UIUtils.SetText(label_count, "Activity_tip_rewardNum", new object[] { strCount });
        }

        UIUtils.SetText(label_name , GlobalArtResName.GetEquipNameColorByQuality((EItem_Quality)baseData._iColor , Language.ValueForKey(baseData._NameKey)));
    }
    else
    {
        //显示:道具名 + 数量
        UIUtils.SetText(label_name , GlobalArtResName.GetEquipNameColorByQuality((EItem_Quality)baseData._iColor , Language.ValueForKey(baseData._NameKey)));

        // Ids of 100 or more hide the count when it is negative; with the zero check below, only
        // positive counts are shown.
        if (iCount >= 0)
        {
            UIUtils.SetActive(icon_count, true);
            if (keepColor)
            {
                UIUtils.SetText(label_count,"x{0}",new object[]{iCount});
            }
            else
            {
                UIUtils.SetText(label_count, "Activity_tip_rewardNum", new object[] { iCount });
            }
        }
        else
        {
            UIUtils.SetActive(icon_count, false);
            UIUtils.SetText(label_count, string.Empty);
        }
    }

    // The quality label shows the item's sort enum name.
    UIUtils.SetText(label_quality, baseData._ItemSort.ToString());
    
    //当拥有量为0时, 不显示数量
    if(iCount == 0)
    {
        // Runs after both branches, so a count of 0 is hidden whatever the id.
        UIUtils.SetActive(icon_count, false);
        UIUtils.SetText(label_count, string.Empty);
    }
}


void SetItemIcon()
{
    // Every picture part is hidden first, so an icon reused for another kind of item keeps none of
    // the old ones.
    UIUtils.SetActive(tranf_car, false);
    UIUtils.SetActive(icon_equip, false);
    UIUtils.SetActive(icon_car_bg, false);
    UIUtils.SetActive(icon_car_qulity, false);

    if (null == baseData)
    {
        return;
    }

    if (baseData._ItemSort == EItem_Sort.EItem_Sort_Car)
    {
        // Full cars use fixed placements by size and ignore the layout fields; their car
        // background stays hidden.
        switch (etype)
        {
            case EquipIconType.Big:
            case EquipIconType.Middle:
                tranf_car.localPosition = new Vector3(5, 0, 0);
                tranf_car.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                icon_car_qulity.transform.localPosition = new Vector3(-82f, -103f, 0);
                break;
            case EquipIconType.Small:
                tranf_car.localPosition = new Vector3(5, 0, 0);
                tranf_car.localScale = new Vector3(0.69f, 0.69f, 0.69f);
                icon_car_qulity.transform.localPosition = new Vector3(-51f, -33.7f, 0);
                break;
        }

        UIUtils.SetActive(tranf_car, true);
        //设置轮胎
        UIUtils.SetActive(icon_car_qulity, true);
        UIUtils.SetData(icon_car_qulity, GlobalUI.GetTireSpriteName(baseData._iTire));

        // The half-car texture path is built from the item's small icon id plus _half.
        loadUI.Show("Picture/caricon/" + GlobalUI.GetCarHalfCar(baseData._strSmallIconID + "_half"), true, false);
       
    }
    else if (baseData._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
    {
        // Blueprints use the layout fields the Show method set and show the car background as
        // well.
        UIUtils.SetActive(tranf_car, true);
        UIUtils.SetActive(icon_car_bg, true);
        UIUtils.SetActive(icon_car_qulity, true);
        tranf_car.localPosition = carlocalPos;
        tranf_car.localScale = carlocalScale;
        icon_car_bg.transform.localPosition = carbgPos;
        icon_car_bg.transform.localScale = carbgScale;
        icon_car_qulity.transform.localPosition = qulitylocalPos;
        UIUtils.SetData(icon_car_qulity, GlobalUI.GetTireSpriteName(baseData._iTire));
        loadUI.Show("Picture/caricon/" + GlobalUI.GetCarHalfCar(baseData._strSmallIconID + "_half"), true, false);
    }
    else
    {
        // Plain items hide the loaded texture and draw a sprite from the atlas chosen by sort and
        // quality.
        loadUI.HideImage();
        UIUtils.SetActive(icon_equip, true);
        UIUtils.SetData(icon_equip, GlobalUI.GetItemAtlasBySortType(baseData._ItemSort , baseData._Quality));
        // Outside Chinese, Economic and Container_Ten items treat the icon id as a text key and
        // look up the sprite name through Language.
        if (Language.isChinese || (baseData._ItemSort != EItem_Sort.EItem_Sort_Economic && baseData._ItemSort != EItem_Sort.EItem_Sort_Container_Ten))
        {
            UIUtils.SetSprite(icon_equip, baseData._strSmallIconID, false);
        }
        else
        {
            UIUtils.SetSprite(icon_equip, Language.ValueForKey(baseData._strSmallIconID), false);
        }
    }
}
#endregion

}
