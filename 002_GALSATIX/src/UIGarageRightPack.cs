/*
 * Drives the garage side panel: six function buttons with their red dots, a debris counter for the
 * car's next grade, and a central combine button. OnInit looks up every widget by path, builds
 * arrBtn in the same order as arrFunc and sets the fixed captions. RefreshView resolves the car
 * for a table id, fills the debris counter and calls SetRedHot. SetRedHot clears all dots, lights
 * only those that the car's status and the opened functions allow, and dims buttons whose function
 * is not open. ShowCenter and HideCenter toggle the combine button separately from RefreshView,
 * and ShowBtnEffByType attaches a guide effect to one button at a time.
 */
using UnityEngine;
using System;

public class UIGarageRightPack : ComponentBase {

    private UILabel _label_Advance;                     // 车辆升型按钮
    private UILabel _label_debirsNum;                   // 碎片数量
    private UILabel _label_Baptize;                     // 调试按钮
    private UILabel _label_Strength;                    // 性能按钮
    private UILabel _label_carSlot;                     // 改装按钮
    private UILabel _label_carPaint;                    // 喷漆按钮
    private UILabel _label_carAppear;                   // 贴花按钮

    private GameObject _obj_dotAdvance;                 // 细节红点
    private GameObject _obj_dotBaptize;
    private GameObject _obj_dotStrength;
    private GameObject _obj_dotSlot;
    private GameObject _obj_dotPaint;
    private GameObject _obj_dotAppear;

    private UIScrollText _text_other_app;               // 另一侧滚动文本 外观
    private UIScrollText _text_other_pref;              // 另一侧滚动文本 性能

    private GameObject _obj_center;                     // 中心合成碎片按钮

    private UIButton _btn_lock;
    private UILabel _label_num;
    private UILabel _label_notice;
    private UISprite _icon_eff;


    private GameObject _obj_eff_btn;                    // 出特效的按钮

    private GameObject _obj_self;
    private GameBagManagerModel bagModel;
    private UIPlayTween playTween;

    /// <summary>
    /// Paired with arrFunc by position: entry i of arrFunc decides the alpha of button i in
    /// SetRedHot, so both arrays must keep the order gaiZhuang, penQi, tieHua, shengXing, tiaoShi,
    /// xingNeng.
    /// </summary>
    private GameObject[] arrBtn;                        // 6个按钮
    private EFuncOpen[] arrFunc = new EFuncOpen[] { EFuncOpen.BuySlotEquip, EFuncOpen.BuyCarPaint, EFuncOpen.BuyCarEquip, EFuncOpen.CarAdvanced, EFuncOpen.Baptize, EFuncOpen.EquipStrengthen };


    /// <summary>
    /// Set to the requested id on every RefreshView call. _iHasCount and _iNeedTotal change only
    /// when that car is found and is not top level; otherwise they keep their previous values.
    /// </summary>
    public int _iTableId = 0;
    public int _iHasCount = 0;
    public int _iNeedTotal = 0;

    /// <summary>
    /// Written through the out argument in RefreshView; SetRedHot treats null as no car and returns
    /// early.
    /// </summary>
    private CarItem _carItem;

    public UIGarageRightPack(Transform tranf) : base(tranf) {

    }

    /// <summary>
    /// 清空缓存数据
    /// </summary>
    public override void ClearDataComponent() {
        base.ClearDataComponent();

        _label_Advance = null;
        _label_debirsNum = null;
        _label_Baptize = null;
        _label_Strength = null;
        _label_carSlot = null;
        _label_carPaint = null;
        _label_carAppear = null;

        _obj_dotAdvance = null;
        _obj_dotBaptize = null;
        _obj_dotStrength = null;
        _obj_dotSlot = null;
        _obj_dotPaint = null;
        _obj_dotAppear = null;

        _text_other_app = null;
        _text_other_pref = null;
        _obj_eff_btn = null;
        _obj_self = null;
        _carItem = null;
        bagModel = null;

        // Works only after OnInit has created arrBtn; if OnInit has not run, this loop
        // dereferences a null array.
        for (int i = 0; i < arrBtn.Length; i++) {
            arrBtn[i] = null;
        }

        arrBtn = null;
    }

    protected override void OnInit() {

        bagModel = ModelManager.GetModel<GameBagManagerModel>();

        _label_Advance = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/right/Btn_shengXing/label");
        _label_debirsNum = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/right/Btn_shengXing/label_num");
        _label_Baptize = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/right/Btn_tiaoShi/label");
        _label_Strength = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/right/Btn_xingNeng/label");

        _label_carSlot = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/left/Btn_gaiZhuang/label");
        _label_carPaint = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/left/Btn_penQi/label");
        _label_carAppear = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/left/Btn_tieHua/label");

        _obj_dotAdvance = UIUtils.FindGameObectByChild(transform, "selfobj/right/Btn_shengXing/icon_dot");
        _obj_dotBaptize = UIUtils.FindGameObectByChild(transform, "selfobj/right/Btn_tiaoShi/icon_dot");
        _obj_dotStrength = UIUtils.FindGameObectByChild(transform, "selfobj/right/Btn_xingNeng/icon_dot");
        _obj_dotSlot = UIUtils.FindGameObectByChild(transform, "selfobj/left/Btn_gaiZhuang/icon_dot");
        _obj_dotPaint = UIUtils.FindGameObectByChild(transform, "selfobj/left/Btn_penQi/icon_dot");
        _obj_dotAppear = UIUtils.FindGameObectByChild(transform, "selfobj/left/Btn_tieHua/icon_dot");

        _text_other_pref = UIUtils.FindComponentByChild<UIScrollText>(transform, "otherobj/view/pref/other_pref/scroll_text");
        _text_other_app = UIUtils.FindComponentByChild<UIScrollText>(transform, "otherobj/view/app/other_app/scroll_text");

        _obj_self = UIUtils.FindGameObectByChild(transform, "selfobj");

        _obj_center = UIUtils.FindGameObectByChild(transform, "selfobj/center");
        _btn_lock = UIUtils.FindComponentByChild<UIButton>(transform, "selfobj/center/Btn_Lock");
        _label_num = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/center/Btn_Lock/label_num");
        _label_notice = UIUtils.FindComponentByChild<UILabel>(transform, "selfobj/center/Btn_Lock/label_notice");
        _icon_eff = UIUtils.FindComponentByChild<UISprite>(transform, "selfobj/center/Btn_Lock/icon_eff");

        // The index order here is paired with arrFunc, so moving a button changes which function
        // greys it.
        arrBtn = new GameObject[6];
        arrBtn[0] = UIUtils.FindGameObectByChild(transform, "selfobj/left/Btn_gaiZhuang"); // 改装
        arrBtn[1] = UIUtils.FindGameObectByChild(transform, "selfobj/left/Btn_penQi");
        arrBtn[2] = UIUtils.FindGameObectByChild(transform, "selfobj/left/Btn_tieHua");

        arrBtn[3] = UIUtils.FindGameObectByChild(transform, "selfobj/right/Btn_shengXing"); // 升型
        arrBtn[4] = UIUtils.FindGameObectByChild(transform, "selfobj/right/Btn_tiaoShi");
        arrBtn[5] = UIUtils.FindGameObectByChild(transform, "selfobj/right/Btn_xingNeng");


        // Open and Hide both play this tween, so selfobj must carry a UIPlayTween.
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(_obj_self);

        // Captions are written once here; RefreshView never rewrites them.
        SetBtnInfo();
    }

    public void RefreshView(int iTableId) {
        this._iTableId = iTableId;

        // If the lookup fails, the counter label keeps its old text and _carItem holds whatever
        // the lookup wrote through out, which SetRedHot then checks.
        if (bagModel.TryGetPlayerByTableId(_iTableId, out _carItem)) {

            if (!_carItem.IsTopLevel) {

                // The parameter is reused for the next-quality row, while _iTableId keeps the
                // requested id. Example: a quality 2 car looks up its quality 3 row, and that
                // row's _iNeedDebirsCount and _iDebirsId give the target count and which debris to
                // count.
                iTableId = TableInit.CarDataInfo.GetTableIdByTableIdAndQulity(
                    iTableId, (int)_carItem.GetItemBaseData()._Quality + 1);


                TableCarData tableData = TableInit.CarDataInfo[iTableId];
                _iNeedTotal = tableData._iNeedDebirsCount;

                GameItem debrisItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, tableData._iDebirsId);

                // Reset first so a missing warehouse item shows 0 owned against the target, not
                // the count from the previous car.
                _iHasCount = 0;

                if (debrisItem != null) {
                    _iHasCount = debrisItem.OwnAmount;
                }

                UIUtils.SetData(_label_debirsNum, Language.ValueForKey("CommonText_devide", _iHasCount, _iNeedTotal));
            }   
            else {
                // A top-level car has no next grade, so a dash replaces the counter.
                UIUtils.SetData(_label_debirsNum, "——");
            }
        }

        // Runs even when the lookup fails, so dots left from the previous car are cleared.
        SetRedHot();
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="panel"></param>
    public void Open(UIPanel panel) {
        // The panel argument is not used; this call plays the tween with 3, and Hide plays it with
        // 4.
        playTween.Play(3, true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide() {
        playTween.Play(4, true);
    }



    /// <summary>
    /// PrefBtnEff targets Btn_xingNeng and AdvanceBtnEff targets Btn_tiaoShi, each found as the
    /// parent of its red dot. Any other type leaves btn null, so nothing is loaded.
    /// </summary>
    public void ShowBtnEffByType(EGarageBtnEffType type) {

        GameObject btn = null;
        if (type == EGarageBtnEffType.PrefBtnEff) {
            btn = _obj_dotStrength.transform.parent.gameObject;
        }
        else if (type == EGarageBtnEffType.AdvanceBtnEff) {
            btn = _obj_dotBaptize.transform.parent.gameObject;
        }

        // 现阶段只支持让一个btn出特效
        if (_obj_eff_btn == null) {

            if (btn != null) {
                // The effect is loaded under the button at half scale; while _obj_eff_btn is
                // assigned, later calls load nothing.
                _obj_eff_btn = GlobalUI.LoadUIFX(btn, "fx_zhishi_ef");
                UIUtils.SetActive(_obj_eff_btn, true);
                UIUtils.SetLocalScale(_obj_eff_btn, Vector3.one * 0.5f);
            }
        }

    }

    /// <summary>
    /// 消除引导特效
    /// </summary>
    public void DestoryEff() {

        // Does nothing when no effect was loaded.
        if (_obj_eff_btn != null) {
            NGUITools.Destroy(_obj_eff_btn);
        }
    }


    public void ShowCenter(int iTableId) {
        // Works from the given row alone, not from _carItem: it compares the owned warehouse count
        // of the row's debris with _iNeedDebirsCount.
        TableCarData tableData = TableInit.CarDataInfo[iTableId];
        if (tableData != null) {
            UIUtils.SetActive(_obj_center, true);

            int iCount = 0;
            GameItem scrawlItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, tableData._iDebirsId);

            if (scrawlItem != null) {
                iCount = scrawlItem.OwnAmount;
            }

            // Example: with a need of 50, owning 30 gives the locked sprites, the hidden glow and
            // Garage_tip_needNum. Owning 50 or more gives the unlocked sprites, the glow and
            // Garage_tip_canComb. Both tests split at the same count, so the sprite and the notice
            // always agree.
            if (tableData._iNeedDebirsCount > iCount) {

                _btn_lock.normalSprite = "garage_but_icon08";
                _btn_lock.pressedSprite = "garage_but_icon08a";

                UIUtils.SetActive(_icon_eff, false);
            }
            else {
                _btn_lock.normalSprite = "garage_but_icon06";
                _btn_lock.pressedSprite = "garage_but_icon06a";

                UIUtils.SetData(_icon_eff, "garage_but_icon06a");
                UIUtils.SetActive(_icon_eff, true);
            }

            // NGUI color markup with the owned count first and the required count second.
            UIUtils.SetData(_label_num, String.Format("[fec500]{0}[-]/[c8dff8]{1}[-]",
                iCount, tableData._iNeedDebirsCount));


            if (iCount >= tableData._iNeedDebirsCount) {
                UIUtils.SetData(_label_notice, Language.ValueForKey("Garage_tip_canComb"));

            }
            else {
                UIUtils.SetData(_label_notice, Language.ValueForKey("Garage_tip_needNum"));
            }

            // The center tween is looked up on each call rather than cached.
            UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(_obj_center);

            tween.Play(5, true);
        }
    }

    public void HideCenter() {
        // The count text is cleared before hiding, so the next ShowCenter always writes a fresh
        // count.
        UIUtils.SetData(_label_num, string.Empty);
        UIUtils.SetActive(_obj_center, false);
    }

    /// <summary>
    /// 红点检测汇总
    /// </summary>
    private void SetRedHot() {

        // Every dot is cleared first, so each refresh starts with none lit.
        UIUtils.SetActive(_obj_dotAdvance, false);
        UIUtils.SetActive(_obj_dotBaptize, false);
        UIUtils.SetActive(_obj_dotStrength, false);
        UIUtils.SetActive(_obj_dotSlot, false);
        UIUtils.SetActive(_obj_dotPaint, false);
        UIUtils.SetActive(_obj_dotAppear, false);

        // With no car the method returns here, so the button alphas below keep their values from
        // the last refresh.
        if (_carItem == null) {
            return;
        }

        // The status picks one branch. EquipUpgrade can light only the strength dot. CarAdvanced
        // lights the advance dot and may also light the strength dot when CheckPlayerCarStrengthen
        // holds. Any other status lights nothing.
        EPlayerCarStatus eCarState = _carItem.CheckPlayerCarStatus();

        if (eCarState == EPlayerCarStatus.EquipUpgrade) {
            // Lighting this dot needs both the function to be open and the bag model to allow a
            // dot for the car's minimum table id.
            if (GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipStrengthen, false)
                && bagModel.CheckCanShowRedDot(_carItem.GetCarMinTableId())) {
                UIUtils.SetActive(_obj_dotStrength, true);
            }
        }
        else if (eCarState == EPlayerCarStatus.CarAdvanced) {

            if (GlobalUI.CheckIsFuncOpen(EFuncOpen.CarAdvanced, false)) {
                UIUtils.SetActive(_obj_dotAdvance, true);
            }

            if (_carItem.CheckPlayerCarStrengthen()) {
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipStrengthen, false)
                    && bagModel.CheckCanShowRedDot(_carItem.GetCarMinTableId())) {

                    UIUtils.SetActive(_obj_dotStrength, true);
                }

            }
        }

        // 模块未开启时置灰
        for (int i = 0; i < arrFunc.Length; i++) {
            // Example: if EquipStrengthen is closed, button 5 (Btn_xingNeng) gets alpha 0.6; once
            // it opens, the next refresh sets it back to 1.0.
            UIWidget widget = UIUtils.GetCustomComponent<UIWidget>(arrBtn[i]);
            if (!GlobalUI.CheckIsFuncOpen(arrFunc[i], false)) {
                widget.alpha = 0.6f;
            }
            else {
                widget.alpha = 1.0f;
            }
        }

    }

    /// <summary>
    /// 设置6个按钮显示信息
    /// </summary>
    private void SetBtnInfo() {
        // Captions for both button columns and the two scroll texts on the other-player view are
        // set here.
        UIUtils.SetData(_label_Advance, "Garage_btn_CarAdvance", true);
        UIUtils.SetData(_label_Baptize, "Garage_btn_TiaoShi", true);
        UIUtils.SetData(_label_Strength, "Garage_btn_XingNeng", true);
        UIUtils.SetData(_label_carSlot, "Garage_btn_GaiZhuang", true);
        UIUtils.SetData(_label_carPaint, "Garage_btn_PenQi", true);
        UIUtils.SetData(_label_carAppear, "Garage_btn_TieHua", true);

        UIUtils.SetData(_text_other_pref, "Garage_btn_XingNeng", true);
        UIUtils.SetData(_text_other_app, "Garage_btn_GaiZhuang", true);
    }

}
