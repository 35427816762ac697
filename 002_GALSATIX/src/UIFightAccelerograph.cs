/*
 * Drives a hold-to-charge gauge. While the button is held, OnUpdate moves fTime from 0 toward 1 at
 * a rate set by the car's fMoveSpeed, and on release it drains at the rate set by fBackSpeed.
 * fTime goes through the fight panel's curve to give a needle angle, starting at 22.5 degrees and
 * turning down by up to 225 degrees, plus a speed readout. Show must run before OnUpdate, because
 * it sets carData, uiFight and iMaxSpeed. SetGasPic draws the car's normal and perfect angle bands
 * as coloured wedges, and CalculateState tests the current needle angle against those same bands.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 直线竞速(U2) 氮气加速计数器UI
/// </summary>
public class UIFightAccelerograph : ComponentBase
{
    private UISprite icon_btn;
    private UISprite icon_pointer;
    private UISprite icon_backGround;
    private UISprite icon_filler;
    private UILabel[] arrLabel;

    /// <summary>
    /// Assigned in Show; until then CalculateState reports Invalid.
    /// </summary>
    private TableCarData carData = null;
    private UIFightPanel uiFight;

    /// <summary>
    /// Written only by OnBtnPress: true while the button is held down.
    /// </summary>
    private bool bPress;
    private bool bUpdate;
    /// <summary>
    /// Charge progress, kept within 0..1 by the clamps in OnUpdate; Hide resets it to 0.
    /// </summary>
    private float fTime;
    /// <summary>
    /// Current needle z angle in degrees, the value CalculateState compares with the car's fill
    /// bands.
    /// </summary>
    private float fCurValue;
    /// <summary>
    /// Resting needle angle; it matches the 22.5 offset that OnUpdate subtracts from.
    /// </summary>
    private Vector3 vecStart = new Vector3(0.0f, 0.0f, 22.5f);
    private Vector3 vecTemp = Vector3.zero;
    /// <summary>
    /// Shared scratch rotation used by Show, OnUpdate and FillBackGround; each one overwrites
    /// eulerAngles before using it.
    /// </summary>
    private Quaternion qua = new Quaternion();

    /// <summary>
    /// Index of the speed label that matches the background sprite; -1 means no readout, and
    /// OnUpdate then skips the text.
    /// </summary>
    private int iCurLabelIndex = -1;
    private List<GameObject> lstFiller = new List<GameObject>();

    //the max number of speed
    private int iMaxSpeed;

    public UIFightAccelerograph(Transform tranf)
        : base(tranf)
    {
    }

    public float AccTime
    {
        get
        {
            return fTime;
        }
    }

    public bool IsPressed
    {
        get
        {
            return bPress;
        }
    }

    /// <summary>
    /// Walks arrLabel, so it expects OnInit to have created the array.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_btn = null;
        icon_pointer = null;
        icon_backGround = null;
        icon_filler = null;

        for (int i = 0; i < arrLabel.Length; i++)
        {
            arrLabel[i] = null;
        }
         

        arrLabel = null;
        uiFight = null;
    }

    /// <summary>
    /// Finds the needle, background, filler template and the three label_speed_N labels, then keeps
    /// the gauge hidden until Show.
    /// </summary>
    protected override void OnInit()
    {
        icon_btn = UIUtils.FindComponentByChild<UISprite>(transform, "accele_btn");
        icon_pointer = UIUtils.FindComponentByChild<UISprite>(transform, "icon_pointer");
        icon_backGround = UIUtils.FindComponentByChild<UISprite>(transform, "icon_backGround");
        icon_filler = UIUtils.FindComponentByChild<UISprite>(transform, "icon_filler");
        arrLabel = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            arrLabel[i] = UIUtils.FindComponentByChild<UILabel>(transform, "label_speed_{0}", i);
            UIUtils.SetText(arrLabel[i],0);
        }


        // NGUI calls onPress with true on press and false on release, which sets bPress.
        UIEventListener.Get(icon_btn.gameObject).onPress = OnBtnPress;
        // icon_filler is only a template cloned by FillBackGround; the template stays inactive and
        // each clone is activated.
        UIUtils.SetActive(icon_filler, false);
        UIUtils.SetActive(gameObject, false);
    }

    //Show
    public void Show(CarItem carItem)
    {
        // A null car leaves the gauge hidden and bUpdate unchanged.
        if (carItem == null) return;
        uiFight = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        carData = carItem.CarDefineData;
        // Needs carData set on the line above, because it reads the car's sprite names and band
        // angles.
        SetGasPic();
        qua.eulerAngles = vecStart;
        icon_pointer.transform.rotation = qua;
        UIUtils.SetActive(gameObject, true);
        bUpdate = true;
        //read config value of max speed
        iMaxSpeed =
            TableInit.ConstantData.GetIntConstantById(EConstant_ID.AccelerographMaxSpeed);
    }

    /// <summary>
    /// Resets progress and label state so the next Show starts from an empty gauge; bPress is left
    /// as it is.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        fTime = 0;
        fCurValue = 0;
        vecTemp = Vector3.zero;
        bUpdate = false;
        iCurLabelIndex = -1;
    }
    /// <summary>
    /// Bands run from a higher Start angle down to a lower End angle, because the needle angle
    /// falls as it charges. Normal is tested first, so where the bands overlap Normal wins.
    /// Example: Normal 0..-90 and fCurValue -45 gives Normal.
    /// </summary>
    public ePreAccelerateType CalculateState()
    {
        if(carData==null)
        {
            return ePreAccelerateType.Invalid;
        }
        if(fCurValue<=carData.iGasFillNormalStart&& fCurValue>=carData.iGasFillNormalEnd)
        {
            return ePreAccelerateType.Normal;
        }
        else if (fCurValue <= carData.iGasFillPerfectStart && fCurValue >= carData.iGasFillPerfectEnd)
        {
            return ePreAccelerateType.Perfect;
        }
        else
        {
            return ePreAccelerateType.Invalid;
        }
    }

    /// <summary>
    /// Reads carData directly, so Show must have run first.
    /// </summary>
    public float GetLastingTime()
    {
        return carData.fUseN2OTime;
    }

    /// <summary>
    /// Advances or drains the charge once per frame, then redraws the needle and readout.
    /// </summary>
    public void OnUpdate()
    {
        if (!bUpdate) { return; }
        // Non-positive speeds stop all updates; this also keeps the divisions below from using
        // zero.
        if(carData.fBackSpeed<=0f||carData.fMoveSpeed<=0f)
        {
            return;
        }

        if(bPress)
        {
            // At full charge it pins fTime at 1 and returns before redrawing, so the needle stays
            // where it was last drawn.
            if (fTime >= 1)
            {
                fTime = 1;
                return;
            }
            // fMoveSpeed is the number of seconds to charge from 0 to 1. For example, 2 seconds at
            // 60 fps adds 1/120 per frame.
            fTime += Time.deltaTime / carData.fMoveSpeed;
        }
        else
        {
            if (fTime <= 0)
            {
                fTime = 0;
                return;
            }
            // fBackSpeed works the same way for draining back to 0.
            fTime -= Time.deltaTime / carData.fBackSpeed;
        }
        // Curve output 0 gives 22.5 degrees, 0.5 gives -90, and 1 gives -202.5.
        fCurValue = (float)(22.5 - uiFight.curve.Evaluate(fTime) * 225f);
        vecTemp.z = fCurValue;
        qua.eulerAngles = vecTemp;
        icon_pointer.transform.rotation = qua;

        //update text label
        if (iCurLabelIndex >= 0 && iCurLabelIndex < arrLabel.Length)
        {
            // Readout is the floor of curve(fTime) times iMaxSpeed. For example, 0.5 × 300 shows
            // 150.
            UIUtils.SetText(arrLabel[iCurLabelIndex], 
                Mathf.FloorToInt(uiFight.curve.Evaluate(fTime) * iMaxSpeed) 
                );
        }
    }

    /// <summary>
    /// Full white while held, and a brownish tint when released.
    /// </summary>
    private void OnBtnPress(GameObject go, bool state)
    {
        if (state)
        {
            bPress = true;
            icon_btn.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            bPress = false;
            icon_btn.color = new Color(0.72f, 0.64f, 0.48f, 1f);
        }
    }

    //Set blackBackground by serverData
    private void SetGasPic()
    {
        // Gauge artwork comes from the car's table data.
        UIUtils.SetData(icon_backGround, carData.sGasBackGroundPic);
        UIUtils.SetData(icon_pointer, carData.sGasPointerPic);
        UIUtils.SetData(icon_filler, carData.sGasFillerPic);

        // Destroys the wedges from the previous Show, so showing again does not stack them.
        for (int i = 0; i < lstFiller.Count; i++)
        {
            NGUITools.Destroy(lstFiller[i]);
        }
        lstFiller.Clear();
        //normal fill area
        FillBackGround(carData.iGasFillNormalStart,carData.iGasFillNormalEnd,1);
        //perfect fill area
        FillBackGround(carData.iGasFillPerfectStart,carData.iGasFillPerfectEnd,2);

        //hide all index label component
        for (int i = 0; i < arrLabel.Length; i++)
        {
            UIUtils.SetActive(arrLabel[i], false);
        }

        // The background sprite picks which readout label is visible. Any other name leaves every
        // label hidden and iCurLabelIndex as it was (-1 after Hide).
        switch (icon_backGround.spriteName)
        {
            case "ui-zhandou-yibiaoa01":
                UIUtils.SetActive(arrLabel[0], true);
                iCurLabelIndex = 0;
                break;
            case "ui-zhandou-yibiaob01":
                UIUtils.SetActive(arrLabel[1], true);
                iCurLabelIndex = 1;
                break;
            case "ui-zhandou-yibiaoc01":
                UIUtils.SetActive(arrLabel[2], true);
                iCurLabelIndex = 2;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Adds one filler clone per whole 22.5-degree step between the two angles, rotated downward
    /// from iStart. Example: 0 to -90 gives 4 wedges at -22.5, -45, -67.5 and -90. A 50-degree span
    /// gives 2.22 steps, so it adds 2 wedges. iFree 1 colours them green, 2 colours them red, and
    /// any other value keeps the template colour.
    /// </summary>
    private void FillBackGround(float iStart, float iEnd, int iFree)
    {
        float fStepCount = Mathf.Abs(iEnd - iStart) / 22.5f;
        // Equal bounds give zero steps and no wedges. Because of Abs, the direction is always
        // downward from iStart.
        if (fStepCount <= 0)
        {
            return;
        }
        UISprite uiSprite = null;
        for (int i = 0; i < (int)fStepCount; i++)
        {
            // Each clone is parented under the background so it turns about the gauge with it.
            GameObject go = NGUITools.AddChild(icon_backGround.gameObject, icon_filler.gameObject);
            lstFiller.Add(go);
            UIUtils.SetActive(go, true);
            qua.eulerAngles = new Vector3(0f, 0f, iStart - 22.5f * (i + 1));
            go.transform.rotation = qua;
            uiSprite = go.GetComponent<UISprite>();
            if (null != uiSprite)
            {
                if (iFree == 1)
                {
                    uiSprite.color = new Color(0.33f, 0.86f, 0.40f, 1f);
                }
                else if (iFree == 2)
                {
                    uiSprite.color = new Color(1f, 0f, 0f, 1f);
                }
            }
        }
    }
}
