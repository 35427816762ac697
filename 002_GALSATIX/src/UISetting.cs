/*
 * Lets the player tune the car's operating parameters during play and keep named presets of them.
 * Init reads every public field of CarOperatingParameter by reflection and groups them by their
 * cur_, min_, max_ and lap_ prefixes under the name that follows. The current values go into
 * setParam.dic_Current. A wrap-content list of five reusable rows shows each parameter as a slider
 * between its min and max, with buttons that add or subtract the lap step. Every change updates
 * dic_Current and writes the value back into the param object through the cached FieldInfo. Save
 * and History store and reload whole sets of current values through HistoryManagerModel, and the
 * game stays paused while the panel is enabled.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UISetting : UIPopBase {
    private UIScrollView scrollView;
    private UIWrapContent wrapContent;

    /// <summary>
    /// Sub-view under adapter/frame2 that lists saved presets and reports the chosen one back
    /// through OnUseHistory.
    /// </summary>
    private SetHistory _setHistory;

    /// <summary>
    /// The parameter object read in Init and written by saveField, taken from the in-game control.
    /// </summary>
    private CarOperatingParameter param;
    /// <summary>
    /// Current values keyed by parameter name. Replaced wholesale when a history preset is used.
    /// </summary>
    private SetParam setParam;
    private HistoryManagerModel historyModel;
    private PlayerAttriModel playerModel;
    private InGamingControl inControl;

    /// <summary>
    /// Guards Init so the reflection pass and the baseline preset run only on the first OnShow.
    /// </summary>
    private bool bInit;

    /// <summary>
    /// The five row views the wrap content reuses, indexed by wrapIndex.
    /// </summary>
    private List<ItemInfo> mItemList = new List<ItemInfo>();
    /// <summary>
    /// Four stat caption labels and their value labels, filled in Init with max speed,
    /// controllability, acceleration and nitrogen.
    /// </summary>
    private List<UILabel> mKeyList = new List<UILabel>();
    private List<UILabel> mValueList = new List<UILabel>();
    /// <summary>
    /// Parameter names in reflection order. The list row for realIndex r shows listName at the
    /// absolute value of r.
    /// </summary>
    private List<String> listName = new List<string>();
    /// <summary>
    /// Maps a parameter name to its cur_ field so saveField can write the value back.
    /// </summary>
    private Dictionary<String, FieldInfo> dic_Field = new Dictionary<string, FieldInfo>();
    private Dictionary<String, float> dic_Max = new Dictionary<string, float>();
    private Dictionary<String, float> dic_Min = new Dictionary<string, float>();
    /// <summary>
    /// Step size per parameter, added or subtracted by the row buttons.
    /// </summary>
    private Dictionary<String, float> dic_lap = new Dictionary<string, float>();

    #region 内部类
    /// <summary>
    /// One reusable list row. Its button and slider events forward to the panel's handlers, along
    /// with the row itself and the parameter name it currently shows.
    /// </summary>
    public class ItemInfo {
        public UILabel Label1;
        public UILabel Label2;
        public UISlider Slider;
        public GameObject obj_Add;
        public GameObject obj_Sign;

        public string Name;

        public Action<string, ItemInfo> SliderAction;
        public Action<ItemInfo> actionAdd;
        public Action<ItemInfo> actionSign;

        public void OnSliderChange() {
            if (SliderAction != null) {
                SliderAction(Name, this);
            }
        }

        public void OnEvent_Add(GameObject go) {
            if (actionAdd != null) actionAdd(this);
        }

        public void OnEvent_Sign(GameObject go) {
            if (actionSign != null) actionSign(this);
        }
    }
    #endregion
    #region 初始化
    protected override void CreateComponent() {
        base.CreateComponent();
        bInit = false;
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        inControl = ControlManager.GetControl<InGamingControl>();
        historyModel = ModelManager.GetModel<HistoryManagerModel>();
        scrollView = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/Background/Scroll_View");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "adapter/Background/Scroll_View/UIWrap");
        // Rows item_0 to item_4 are wired once here. Their Name is set later by OnInitItem
        // whenever the wrap content recycles them.
        for (int i = 0; i < 5;i++ ) {
            ItemInfo item = new ItemInfo();
            item.Label1 = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/Background/Scroll_View/UIWrap/item_" + i + "/Label");
            item.Label2 = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/Background/Scroll_View/UIWrap/item_" + i + "/Label2");
            item.Slider = UIUtils.FindComponentByChild<UISlider>(mTransform, "adapter/Background/Scroll_View/UIWrap/item_" + i + "/Slider");
            item.obj_Add = UIUtils.FindGameObectByChild(mTransform, "adapter/Background/Scroll_View/UIWrap/item_" + i+"/Add");
            item.obj_Sign = UIUtils.FindGameObectByChild(mTransform, "adapter/Background/Scroll_View/UIWrap/item_" + i + "/Add2");
            item.SliderAction = new Action<string, ItemInfo>(OnSliderChange);
            item.actionAdd = new Action<ItemInfo>(OnAdd);
            item.actionSign = new Action<ItemInfo>(OnSign);
            UIEventListener.Get(item.obj_Add).onClick = item.OnEvent_Add;
            UIEventListener.Get(item.obj_Sign).onClick = item.OnEvent_Sign;
            item.Slider.onChange.Add(new EventDelegate(item.OnSliderChange));
            mItemList.Add(item);
        }
        // The stat labels are named Label_Key1 to Label_Key4, so list index 0 holds Label_Key1.
        for (int i = 1; i < 5; i++) {
            mKeyList.Add(UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/Background/Label_Key"+i));
            mValueList.Add(UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/Background/Label_Key"+i+"/Label_Value"));
        }
        _setHistory = new SetHistory(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame2"));
        wrapContent.onInitializeItem = OnInitItem;
    }
    protected override void OnClicked(GameObject go) {
        base.OnClicked(go);
        switch(go.name){
            case "Btn_History":
                OnHistory();
                break;
            case "Btn_Save":
                OnSave();
                break;
            case "Btn_Close":
                _setHistory.Hide();
                break;
        }
    }

    protected override void OnShow(params object[] args) {
        if(!bInit){
            bInit = true;
            Init();
        }

        // The wrap content gets indices from -(count-1) to 0, and OnInitItem takes the absolute
        // value. With 7 parameters, realIndex runs from -6 to 0 and covers listName[0] to
        // listName[6].
        int max = setParam.dic_Current.Count-1;
        wrapContent.minIndex = -max;
        wrapContent.maxIndex = 0;
    }



    protected override void OnEnable() {
        base.OnEnable();

        // Pauses the game while the panel is visible. OnDisable cancels the pause, so the two must
        // stay paired.
        inControl.GamePause(true);
    }


    protected override void OnDisable() {
        base.OnDisable();

        inControl.CancelGamePause();
    }

    #endregion

    #region 事件

    private void OnHistory() {
        List<string> mList = historyModel.GetAllSetParam();
        _setHistory.Show(mList, OnUseHistory);
    }

    private void OnSave() {
        // The preset key is the local timestamp followed by the current car's localized name. The
        // same key appears in the confirmation toast.
        string createTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Language.ValueForKey(playerModel.GetCurCarItem().GetItemBaseData()._NameKey);
        historyModel.SaveSetParamData(createTime, setParam.dic_Current);
        UIPublicManager.OpenDialogWarnText("保存成功 "+createTime);
    }

    private void OnUseHistory(string name) {
        // The chosen preset replaces setParam, the rows are re-sorted and the scroll reset, and
        // each preset value is written back into param.
        setParam = historyModel.GetSetParam(name);
        wrapContent.SortAlphabetically();
        scrollView.ResetPosition();
        foreach(KeyValuePair<string, float> kv in setParam.dic_Current)
            saveField(kv.Key,kv.Value);
    }

    private void OnAdd(ItemInfo info) {
        //增量（number_current+number_increment）
        float cur =GetCurrentValue(info.Name);
        float min = GetMinValue(info.Name);
        float max = GetMaxValue(info.Name);
        float lap = GetLapValue(info.Name);
        // Adds the lap step and clamps the result to [min, max]. The slider takes the normalized
        // position, with a zero range treated as 1. Example: min 0, max 2, lap 0.1 and current
        // 1.95 give 2.05, clamped to 2, so the label reads 2.000 and the slider 1.
        cur += lap;
        cur = UnityEngine.Mathf.Clamp(cur,min,max);
        info.Label2.text = cur.ToString("0.000");
        info.Slider.value = (cur-min)/(max - min == 0 ? 1 : max-min);
        SetCurrentValue(info.Name,cur);
        saveField(info.Name,cur);
    }

    private void OnSign(ItemInfo info) {
        float cur = GetCurrentValue(info.Name);
        float min = GetMinValue(info.Name);
        float max = GetMaxValue(info.Name);
        float lap = GetLapValue(info.Name);
        // Mirror of OnAdd. At min 0, a current value of 0.05 with lap 0.1 clamps to 0 and puts the
        // slider at 0.
        cur -=  lap;
        cur = UnityEngine.Mathf.Clamp(cur, min, max);
        info.Label2.text = cur.ToString("0.000");
        info.Slider.value = (cur - min) / (max - min == 0 ? 1 : max - min);
        SetCurrentValue(info.Name, cur);
        saveField(info.Name, cur);
    }

    private void OnSliderChange(string name,ItemInfo info) {
        float cur = info.Slider.value;
        float min = GetMinValue(name);
        float max = GetMaxValue(name);
        // Maps the slider's 0..1 value linearly onto [min, max]; with min 1 and max 3, a slider at
        // 0.25 gives 1.5.
        float number = (max-min)*cur+min;
        info.Label2.text = number.ToString("0.000");
        SetCurrentValue(name, number);
        saveField(name, number);

        // Only slider changes are also stored in PlayerPrefs under the cur_ field name; the step
        // buttons do not write there.
        string key = "cur_" + name;
        PlayerPrefs.SetFloat(key, number);
        PlayerPrefs.Save();
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex) {
        // Rows beyond the parameter count are hidden. Otherwise the row at wrapIndex takes the
        // parameter at the absolute value of realIndex.
        if(Math.Abs(realIndex) >= listName.Count) {
            go.SetActive(false);
            return;
        }
        ItemInfo item = mItemList[wrapIndex];
        string name = listName[Math.Abs(realIndex)];
        float cur = GetCurrentValue(name);
        float min = GetMinValue(name);
        float max = GetMaxValue(name);
        // Same normalization as the step buttons: a zero range divides by 1, so the slider shows
        // cur - min.
        float lap = max - min == 0 ? 1: max-min;
        float number = (cur-min)/lap;
        item.Name = name;
        // The caption comes from the PropertiesDesc attribute on the matching cur_ field.
        item.Label1.text = AttributeUtils.GetDescByProperties<PropertiesDesc>(typeof(CarOperatingParameter), "cur_" + name);
        item.Slider.value = number;
        item.Label2.text = cur.ToString("0.000");
    }
    #endregion
    #region 辅助方法
    private void Init(){
        param = inControl._OperatingParameter;
        Type type = typeof(CarOperatingParameter);

        // Any exception while reading fields or filling the stat labels is logged and skips the
        // rest of this block; the baseline-preset check below still runs.
        try {
            FieldInfo[] infos = type.GetFields();
            setParam = new SetParam();
            setParam.dic_Current = new Dictionary<string, float>();

            for (int i = 0; i < infos.Length; i++) {
                // The first four characters are cut from every field name, so cur_Speed,
                // min_Speed, max_Speed and lap_Speed all map to Speed. The prefix test is
                // case-insensitive, and fields with none of the four prefixes are ignored.
                string detailName = Substring(4, infos[i].Name);
                if (infos[i].Name.ToLower().StartsWith("cur_")) {
                    listName.Add(detailName);
                    // Values are cast straight to float, so these fields must hold floats. A
                    // repeated name in the min, max or lap dictionaries would throw from Add.
                    setParam.dic_Current.Add(detailName, (float)infos[i].GetValue(param));

                    if (!dic_Field.ContainsKey(detailName))
                        dic_Field.Add(detailName,infos[i]);
                }
                else if (infos[i].Name.ToLower().StartsWith("min_"))
                    {
                    dic_Min.Add(detailName, (float)infos[i].GetValue(param));
                }
                else if (infos[i].Name.ToLower().StartsWith("max_"))
                    {
                    dic_Max.Add(detailName, (float)infos[i].GetValue(param));
                }
                else if (infos[i].Name.ToLower().StartsWith("lap_"))
                    {
                    dic_lap.Add(detailName, (float)infos[i].GetValue(param));
                }
            }

            Character_Me me = inControl.sceneModel._MySelf;
            mKeyList[0].text = "最大速度:";
            mValueList[0].text = me.GetMaxAttributeValue(ECarAttributeType.EAttribute_MaxSpeed).ToString() + "KM/H";
            mKeyList[1].text = "最大操控性:";
            mValueList[1].text = me.GetMaxAttributeValue(ECarAttributeType.EAttribute_Controllability).ToString();
            mKeyList[2].text = "最大加速度:";
            mValueList[2].text = me.GetMaxAttributeValue(ECarAttributeType.EAttribute_ACC).ToString()+"m/s";
            mKeyList[3].text = "最大氮气量";
            mValueList[3].text = me.GetMaxNitrogen().ToString();

        } catch (System.Exception e) {
            UnityEngine.Debug.LogError("Error!"+e.Message);
        }

        // When no preset exists yet, the values just read are saved under a fixed label, so there
        // is always an original preset to return to.
        if (historyModel.GetAllSetParam() == null || historyModel.GetAllSetParam().Count < 1) {
            string createTime = "原始数据参数";
            historyModel.SaveSetParamData(createTime, setParam.dic_Current);
        }
    }
    /// <summary>
    /// Returns text with its first len characters removed.
    /// </summary>
    private string Substring(int len,string text) {
        return text.Substring(len, text.Length-len);
    }

    /// <summary>
    /// These four lookups return 0 for an unknown name, so a parameter without a min or max field
    /// gets 0 for that bound.
    /// </summary>
    private float GetCurrentValue(string name) {
        if (setParam.dic_Current.ContainsKey(name))
           return setParam.dic_Current[name];
        return 0;
    }
    private float GetMinValue(string name) {
        if (dic_Min.ContainsKey(name))
            return dic_Min[name];
        return 0;
    }
    private float GetMaxValue(string name) {
        if (dic_Max.ContainsKey(name))
            return dic_Max[name];
        return 0;
    }
    private float GetLapValue(string name) {
        if (dic_lap.ContainsKey(name))
            return dic_lap[name];
        return 0;
    }

    private FieldInfo GetFieldInfo(string name) {
        if(!dic_Field.ContainsKey(name))
            return null;
        return dic_Field[name];
    }

    /// <summary>
    /// Returns false and changes nothing when the name has no current value.
    /// </summary>
    private bool SetCurrentValue(string name,float value) {
        if(!setParam.dic_Current.ContainsKey(name))
            return false;
        setParam.dic_Current[name] = value;
        return true;
    }

    private void saveField(string name,float value) {
        // Writes the value into param's cur_ field recorded in Init; the name must be one
        // collected there.
        FieldInfo field = GetFieldInfo(name);
        field.SetValue(param,value);
    }
    #endregion
}
