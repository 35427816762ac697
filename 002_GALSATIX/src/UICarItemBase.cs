/*
 * Shows one car in a reusable item widget: maker logo, name, tier icon, preference points and
 * picture. OnInit finds the child widgets once. If the prefab has no scrolling name label, OnInit
 * clones one from a resource and puts it under the plain name label. Show reads the car, item and
 * maker rows from the tables by the given id and stores the smallest related car id. It then calls
 * the virtual ShowUI, which here fills the widgets through InitAICar. Hide sets minTableId to -1,
 * the value that marks the slot as holding no car.
 */
using System;
using UnityEngine;

// 游戏等待界面、房间界面
// 车辆信息

public class UICarItemBase : ComponentBase {
    public int srcTableId { get; private set; }  // 值是为了不超格数
    public int minTableId { get; private set; }  // 原型ID
    public ECarType carType { get; private set; }  // 玩家类型
    public int prefpoints { get; set; }

    protected TableCarData carData { get; set; }
    protected ItemBaseData baseData { get; private set; }
    protected TableCarFirmData firmData { get; private set; }

    protected UISprite icon_car_logo;               // 车辆厂商
    protected UILabel label_carName;                // 车辆名称
    protected UISprite icon_qulity;                 // 品质品阶
    protected UILabel label_pref;                   // 车辆偏好
    private UITexture img_car;                      // 车辆图片
    protected LoadTextureUI loadUI;                 // 车辆图片
    protected UIScrollText label_scrollName;        // 名称特效

    #region 基底部分

    public UICarItemBase(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent() {
        base.ClearDataComponent();
        loadUI.ClearDataComponent();
    }

    protected override void OnInit() {
        icon_car_logo = UIUtils.FindComponentByChild<UISprite>(transform, "icon_logo");
        label_carName = UIUtils.FindComponentByChild<UILabel>(transform, "label_carName");
        icon_qulity = UIUtils.FindComponentByChild<UISprite>(transform, "icon_qulity");
        label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "label_pref");
        img_car = UIUtils.FindComponentByChild<UITexture>(transform, "img_car");
        if (img_car != null) {
            img_car.name = "img_picture";
        }
        // LoadTextureUI is built after img_car is renamed, from the same root transform, and shows
        // the car picture in InitAICar.
        loadUI = new LoadTextureUI(transform);
        if (icon_qulity != null) {
            icon_qulity.pivot = UIWidget.Pivot.Right;
        }

        #region 名字特效
        // 名字旋转的处理
        label_scrollName = UIUtils.FindComponentByChild<UIScrollText>(transform, "label_carName/label_carName");
        // Fallback for prefabs without a nested scroll label: the plain label is disabled and
        // moved, and the cloned scroll label becomes its child, so the clone takes its place from
        // the parent's position. If the resource fails to load, label_scrollName stays null and
        // only the plain label is used.
        if (label_scrollName == null) {
            GameObject clone = Resource.ResourceManager.InstantiateGameObjectFromResource("label_carName", LoadedAssetType.AssetType_SceneUI);
            if (clone != null) {
                label_carName.enabled = false;
                clone.name = "label_carName";
                label_carName.transform.localPosition = new Vector3(18, 55, 0);
                label_scrollName = clone.GetComponent<UIScrollText>();
                GlobalUI.AddChild(clone, label_carName.gameObject);
            }
        }
        #endregion
    }

    #endregion

    #region 信息项接口
    public void Show(int iTableId, int prefpoints, ECarType carType) {
        srcTableId = iTableId;
        this.carType = carType;
        this.prefpoints = prefpoints;
        carData = TableInit.CarDataInfo[srcTableId];
        baseData = TableInit.ItemsInfo[srcTableId];
        // firmData is refreshed only when a car row exists; otherwise it keeps the value from the
        // previous Show.
        if (carData != null) {
            firmData = TableInit.CarFirmInfo[(int)carData._eCarBrand];
        }
        // If the min-id lookup or ShowUI throws, only the stack trace is logged. minTableId and
        // the widgets then keep whatever they held before.
        try {
            minTableId = TableInit.CarDataInfo.GetMinCarIdByTableId(srcTableId)._iCarTableId;
            ShowUI();
        } catch (Exception ex) {
            CAppLogPrint.ErrorFormat(ex.StackTrace);
        }
    }

    public void HidePref() {
        UIUtils.SetText(label_pref, string.Empty);
    }

    public override void Hide() {
        base.Hide();
        minTableId = -1;    // 隐藏表示没有车了
    }

    /// <summary>
    /// 展示UI
    /// </summary>
    protected virtual void ShowUI() {
        // Subclasses override ShowUI to show more than the base fields.
        InitAICar();
    }

    protected void InitAICar() {
        UIUtils.SetSprite(icon_car_logo, firmData._strCarFirmIcon, true);
        UIUtils.SetText(label_carName, baseData._sTitleKey);
        UIUtils.SetText(label_scrollName, baseData._sTitleKey);
        UIUtils.SetSprite(icon_qulity, GlobalArtResName.GetCarTireIcon(baseData._iTire), true);
        // prefpoints fills the format argument of the localized key.
        UIUtils.SetText(label_pref, "garage_new_prefpoints", prefpoints);
        loadUI.Show("Picture/caricon/" + baseData._strSmallIconID, true, false);
    }
    #endregion
}
