/*
 * Extends the car item card for level selection and shows a warning icon when a car breaks the
 * current level's quality limits. Show stores the limit table, and the Normal, Upgrade and
 * Advanced state handlers recheck it after the base state is drawn. The not-owned and combine
 * states always hide the warning.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILevelSelectCarItem : UICarItemInfo
{
    public UILevelSelectCarItem(Transform transf) : base(transf)
    {
    }

    /// <summary>
    /// 当前车辆限制情况
    /// </summary>
    public int caeLimit { get; private set; }
    /// <summary>
    /// 当前关卡下品质限制情况
    /// </summary>
    public Dictionary<int, int> levelLimit { get; private set; }

    //警告标志
    private UISprite icon_warn;

    protected override void OnInit()
    {
        base.OnInit();
        icon_warn = UIUtils.FindComponentByChild<UISprite>(this.transform, "icon_warn");
    }

    protected override void State_NoHave()
    {
        base.State_NoHave();
        UIUtils.SetActive(icon_warn, false);
        // During a guide, the guide's AI car is shown unlocked with its preference points, even in
        // the not-owned state.
        if (GuideStatic.IsGuiding())
        {
            TableAILevels aiCar = GuideStatic.GetGuideAiCar();
            if (aiCar != null && aiCar._CarDataID == srcTableId)
            {
                UIUtils.SetActive(icon_lock, false);
                UIUtils.SetText(label_pref, "garage_new_prefpoints", aiCar._iPrefpoints);
            }
        }
    }

    protected override void State_Comb()
    {
        base.State_Comb();
        UIUtils.SetActive(icon_warn, false);
    }

    protected override void State_Normal()
    {
        base.State_Normal();
        OnLevelQulityLimit();
    }

    protected override void State_Upgrade()
    {
        base.State_Upgrade();
        OnLevelQulityLimit();
    }

    protected override void State_Advanced()
    {
        base.State_Advanced();
        OnLevelQulityLimit();
    }

    public void Show(int iTableId, int prefpoints, ECarType carType, Dictionary<int, int> data)
    {
        // levelLimit is stored before base.Show, so the state handlers that read it see this
        // level's limits.
        this.levelLimit = data;
        base.Show(iTableId, prefpoints, carType);
    }

    private int OnLevelQulityLimit()
    {
        // Any positive result shows the warning; the value is also kept in caeLimit for callers to
        // read.
        caeLimit = TableInit.LevelData.CheckQulityLimit(levelLimit, carItem);
        if (caeLimit > 0)
        {
            UIUtils.SetActive(icon_warn, true);
        }
        else
        {
            UIUtils.SetActive(icon_warn, false);
        }
        return caeLimit;
    }
}
