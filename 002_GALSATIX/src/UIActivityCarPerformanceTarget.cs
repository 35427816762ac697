/*
 * Builds and runs the car-performance-target activity popup. CreateComponent binds the labels, up
 * to five row views and a particle effect whose render queue is raised above the panel's. OnShow
 * keeps an optional back callback and calls ShowUI. ShowUI looks up the activity for
 * ViewStyle.CarPerformanceTarget and either schedules the panel's removal or fills the fixed text
 * through InitData and then the value and rows through RefreshUI. Each CarTargetItemUI row shows
 * the record for one child id and, when clicked, opens the garage on the car that its prize debris
 * compounds into.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIActivityCarPerformanceTarget : UIPopBase
{
    UILabel label_time;
    UILabel label_des;
    UILabel label_pref;
    UILabel label_prefname;
    GameObject obj_adapter;
    LoadTextureUI loadUI;
    List<CarTargetItemUI> carList;

    ActivityModel activityModel;
    ActivityControl activityControl;
    ActivityStyleBase styleBase;

    public UIActivityCarPerformanceTarget() { }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;

        activityModel = ModelManager.GetModel<ActivityModel>();
        activityControl = ControlManager.GetControl<ActivityControl>();

        carList = new List<CarTargetItemUI>();

        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "adapter/content/loadUI"));
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/info/label_time");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/info/label_des");
        label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/info/label_pref");
        label_prefname = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/info/label_prefname");

        // Looks for item0 to item4 and skips any child that is missing, so carList can hold fewer
        // than five rows, and RefreshUI only fills the rows that were found.
        for (int i = 0, imax = 5; i < imax; i++)
        {
            var ui = UIUtils.FindComponentByChild<Transform>(transform, "adapter/content/item{0}", i);
            if (ui == null)
            {
                continue;
            }
            carList.Add(new CarTargetItemUI(ui));
        }

        obj_adapter = UIUtils.FindGameObectByChild(transform, "adapter");
        _effect = GlobalUI.LoadUIFX(UIUtils.FindComponentByChild<Transform>(transform, "adapter/content").gameObject, "fx-carperformance");
        // Every particle renderer gets the panel's starting render queue plus ten, so the effect
        // is drawn after the panel's first queue slots.
        var renderqueue = gameObject.GetComponent<UIPanel>().startingRenderQueue + 10;
        XRenderQueue[] particleList = _effect.GetComponentsInChildren<XRenderQueue>();
        // Walks the array backwards and sets the queue on every XRenderQueue, but only enables
        // those whose own GameObject is active.
        for (int index = particleList.Length; index-- > 0; )
        {
            XRenderQueue particle = particleList[index];
            particleList[index].renderQueue = renderqueue;
            if (particle.gameObject.activeSelf)
            {
                particle.enabled = true;
            }
        }
    }

    private GameObject _effect = null;

    public override void ClearUIData()
    {
        base.ClearUIData();
        // The effect was loaded in CreateComponent, so it is destroyed together with the panel's
        // data.
        NGUITools.Destroy(_effect);
    }

    ViewStyle viewStyle;
    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // When args[0] is given it must be a System.Action or null, or the cast throws
        // InvalidCastException; without args the callback is reset to null.
        if (args != null && args.Length > 0)
        {
            actionBack = (System.Action)args[0];
        }
        else
        {
            actionBack = null;
        }
        viewStyle = ViewStyle.CarPerformanceTarget;
        ShowUI(viewStyle);
    }

    System.Action actionBack;
    protected override void OnBack_Click()
    {
        base.OnBack_Click();

        // The callback runs once and is then cleared, so a second back click does not run it
        // again.
        if (actionBack != null)
        {
            actionBack();
            actionBack = null;
        }
    }


    public void ShowUI(ViewStyle viewStyle)
    {
        // Proceeds only when the requested style matches the one set in OnShow; any other style is
        // ignored.
        if (this.viewStyle != viewStyle)
        {
            return;
        }

        styleBase = activityModel.GetActivity(this.viewStyle);
        if (styleBase == null)
        {
            // With no activity data the panel is removed 0.2 seconds later through vp_Timer and an
            // error is logged with the style.
            vp_Timer.In(0.2f, delegate()
            {
                GUIManager.Instance.RemovePanel<UIActivityCarPerformanceTarget>();
            });

            CAppLogPrint.ErrorFormat("活动表数据为空 ViewStyle:{0}", viewStyle);
            return;
        }
        UIUtils.SetActive(obj_adapter, true);
        PlayOpenTween();
        InitData();
        RefreshUI(viewStyle);
    }

    public void RefreshUI(ViewStyle viewStyle)
    {
        if (styleBase == null)
        {
            return;
        }
        if (viewStyle != ViewStyle.CarPerformanceTarget)
        {
            return;
        }

        loadUI.Show(styleBase.activityData.limitIcon, true);
        var pref = styleBase.extendValue;
        // An extendValue of 1 or less is replaced by the highest GetZHScorePoint among the bag's
        // cars that is above it; for example extendValue 0 with cars scoring 320 and 450 shows
        // 450.
        if (pref <= 1)
        {
            var bagModel = ModelManager.GetModel<GameBagManagerModel>();
            var carlist = bagModel.GetCarList();
            for (int i = carlist.Length; i-- > 0; )
            {
                var item = carlist[i];
                var carScore = item.GetZHScorePoint();
                if (carScore > pref)
                {
                    pref = carScore;
                }
            }

        }

        UIUtils.SetText(label_prefname, styleBase.activityData.accuDes, string.Empty);
        UIUtils.SetData(label_pref, pref);

        ActivityDataBase dataBase = null;
        var count = styleBase.listChildId.Count;
        // Row n shows the record for listChildId[n], or null past the end, which hides that row;
        // with 5 rows and 3 child ids, rows 0 to 2 are shown and rows 3 and 4 are hidden.
        for (int i = carList.Count, n = 0; n < i; n++)
        {
            if (n < count)
            {
                dataBase = activityModel.GetData(styleBase.listChildId[n]);
            }
            else
            {
                dataBase = null;
            }

            carList[n].Show(dataBase, styleBase, n);
        }

    }

    private void InitData()
    {
        loadUI.Show(styleBase.activityData.limitIcon, false);
        UIUtils.SetData(label_time, styleBase.GetDate());
        // The localized description uses '&' as a line-break marker, turned into '\n' here.
        UIUtils.SetData(label_des, Language.ValueForKey(styleBase.activityData.des).Replace("&", "\n"));
    }

    /// <summary>
    /// Blanks the time and description and hides every row.
    /// </summary>
    private void Clear()
    {
        UIUtils.SetData(label_time, string.Empty);
        UIUtils.SetData(label_des, string.Empty);

        foreach (var item in carList)
        {
            item.Hide();
        }
    }
}

/// <summary>
/// One target row. Show reads the row's prize to find a debris item and keeps that item's compound
/// car id for OnClick.
/// </summary>
public class CarTargetItemUI : ComponentBase
{
    protected UILabel label_pref;

    protected UILabel label_des;

    ActivityControl activityControl;
    GameBagManagerModel bagModel;
    /// <summary>
    /// Set in Show from the prize debris's _iCompoundId and passed to the garage panel on click.
    /// </summary>
    int carId;

    public CarTargetItemUI(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        activityControl = null;
    }

    protected override void OnInit()
    {
        label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "label_des/label_pref");

        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");

        activityControl = ControlManager.GetControl<ActivityControl>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();

        // A click anywhere on the row's root object goes to OnClick.
        UIEventListener.Get(gameObject).onClick = OnClick;
    }


    public void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase, int index)
    {
        // A null record hides the row; the later early returns leave the row's active state as it
        // was.
        if (dataBase == null)
        {
            UIUtils.SetActive(transform, false);
            return;
        }

        if (dataBase.tableData.iLogicnum1 == null || dataBase.tableData.iLogicnum1.Count < 1)
        {

            return;
        }

        if (dataBase.tableData.prizeItem.Count < 1)
        {
            return;

        }
        int itemId = 0;
        // Leaves itemId as the key of the last prize entry enumerated; with a single prize entry,
        // that entry's key.
        foreach (var item in dataBase.tableData.prizeItem)
        {
            itemId = item.Key;
        }

        if (itemId == 0)
        {
            return;
        }

        TableDebrisData itemData = TableInit.Debris[itemId];

        if (itemData == null)
        {
            return;
        }

        carId = itemData._iCompoundId;

        int pref = (int)dataBase.tableData.iLogicnum1[0];
        UIUtils.SetData(label_des, dataBase.tableData.describe, true);
        UIUtils.SetData(label_pref, "");
        UIUtils.SetActive(transform, true);

    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        Debug.Log("-------------------");
        if (bagModel.GetCarTplId(carId) == 0)
        {

        }

        // The garage opens only when CheckIsFuncOpen passes for EFuncOpen.TotalChange; it is shown
        // with the arguments MySelf, null and carId, and the garage is then switched to the Modify
        // sub-state.
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalChange, true))
        {
            GUIManager.Instance.ShowPanel<UIGaragePanel>(new object[] { ECarType.MySelf, null, carId });
            CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);
        }
    }


}
