/*
 * Header for the current car: name, title, brand logo, a row of quality stars and the performance
 * score. RefreshPref chooses how the score is shown. Inside the strengthen or garage panel, the
 * same car at the same quality goes through Change, which shows a +/- popup and then counts from
 * the old score to the new one. Any other car or quality sets a new baseline without animation.
 * curPreValue keeps the last score shown between calls, and ResetPreValue makes the next
 * RefreshPref take the car's current score as the baseline.
 */
using System;
using UnityEngine;
#region 当前车辆的详细信息
public class UICurrentCarInfo : ComponentBase
{
    private UILabel label_carTitle, label_pre;
    private UnityEngine.GameObject[] arr_star;
    private UnityEngine.GameObject obj_anim;
    private UILabel label_anim;
    private UISprite icon_carlogo;
    private UIScrollText text_carname;

    /// <summary>
    /// preCar and iPreQuality name the car last shown, so that RefreshPref can tell a score change
    /// from a switch to another car.
    /// </summary>
    CarItem preCar;
    int iPreQuality;
    /// <summary>
    /// The baseline that Change takes the difference from.
    /// </summary>
    int curPreValue;
    /// <summary>
    /// One-shot flag, read and cleared by RefreshPref.
    /// </summary>
    bool bResetPreValue;
    /// <summary>
    /// Kept so that CloseAnim can stop a count that is still running.
    /// </summary>
    Coroutine animCoroutine;

    public UICurrentCarInfo(UnityEngine.Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        text_carname = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/label_carName");
        label_carTitle = UIUtils.FindComponentByChild<UILabel>(transform, "frame/label_nikname");
        label_pre = UIUtils.FindComponentByChild<UILabel>(transform, "frame/label_pref");

        // Seven stars, found as star_0 to star_6.
        arr_star = new UnityEngine.GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            arr_star[i] = UIUtils.FindGameObectByChild(transform, "frame/star/star_{0}", i);
        }

        icon_carlogo = UIUtils.FindComponentByChild<UISprite>(transform, "frame/icon_logo");

        obj_anim = UIUtils.FindGameObectByChild(transform, "frame/obj_anim");
        label_anim = UIUtils.FindComponentByChild<UILabel>(transform, "frame/obj_anim/label_anim");
        UIUtils.SetActive(obj_anim,false);
        bResetPreValue = false;
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        text_carname = null;
        label_carTitle = null;
        label_pre = null;
        for (int i = 0; i < arr_star.Length; i++)
        {
            arr_star[i] = null;
        }
        arr_star = null;
        icon_carlogo = null;
        animCoroutine = null;
    }

    public void Show(CarItem carItem)
    {
        UIUtils.SetText(text_carname, carItem.GetItemBaseData()._NameKey);
        UIUtils.SetText(label_carTitle,"[bfef2d]{0}[-]",Language.ValueForKey(carItem.GetItemBaseData()._sTitleKey));
        UIUtils.SetSprite(icon_carlogo,carItem.GetCarLogo(), true);
        int quality = (int)carItem.GetItemQuality();
        // Stars 0 to quality are shown, so quality q lights q + 1 stars: quality 2 lights stars 0,
        // 1 and 2. A quality of 6 or more lights all seven.
        for (int i = 0, count = arr_star.Length; i < count; i++)
		{
            if (i <= quality)
                UIUtils.SetActive(arr_star[i], true);
            else
                UIUtils.SetActive(arr_star[i], false);	
		}

        RefreshPref(carItem);
    }
    public void Show(int iCarTableId)
    {
        // Builds the header from table data alone, with no animation. If the car table entry is
        // null, nothing changes.
        TableCarData dataCar = TableInit.CarDataInfo[iCarTableId];
        if (dataCar == null)
        {
            return;
        }
        // The brand enum value is the key into the firm table.
        TableCarFirmData carFirmData = TableInit.CarFirmInfo[(int)dataCar._eCarBrand];
        if (carFirmData != null)
        {
            UIUtils.SetSprite(icon_carlogo, carFirmData._strCarFirmIcon, true);
        }
        ItemBaseData item = TableInit.ItemsInfo[iCarTableId];
        if (item != null)
        {
            UIUtils.SetText(text_carname, item._NameKey);
            UIUtils.SetText(label_carTitle, "[bfef2d]{0}[-]", Language.ValueForKey(item._sTitleKey));
            int quality = (int)item._Quality;
            for (int i = 0, count = arr_star.Length; i < count; i++)
            {
                if (i <= quality)
                    UIUtils.SetActive(arr_star[i], true);
                else
                    UIUtils.SetActive(arr_star[i], false);
            }
        }

        // Stops any running count before writing the table's showPR, so a late coroutine step
        // cannot overwrite it.
        CloseAnim();
        UIUtils.SetText(label_pre,"[ffae00]{0}[-]",dataCar.showPR);
    }

    public void ResetPreValue()
    {
        bResetPreValue = true;
    }

    public void RefreshPref(CarItem carItem)
    {
        UIPanelBase currentUI = Singleton<GUIManager>.Instance.GetCurView();
        if (bResetPreValue)
        {
            curPreValue = carItem.GetZHScorePoint();
            bResetPreValue = false;
        }
        // Outside these two panels the text is set directly, and the baseline is not updated.
        if (currentUI is UIEquipStrengthenPanel || currentUI is UIGaragePanel)
        {
            //如果是改造界面
            if (preCar == null || preCar != carItem || (int)carItem.GetItemQuality() != iPreQuality)
            {
                preCar = carItem;
                iPreQuality = (int)carItem.GetItemQuality();
                CloseAnim();
                UIUtils.SetText(label_pre, "[ffae00]{0}[-]", carItem.GetZHScorePoint().ToString());
                curPreValue = carItem.GetZHScorePoint();
            }
            else
            {
                Change(carItem.GetZHScorePoint());
            }
        }
        else
        {
            UIUtils.SetText(label_pre, "[ffae00]{0}[-]", carItem.GetZHScorePoint().ToString());
        }
    }

    public void Change(int to)
    {
        // A baseline of 1200 and a new score of 1350 show the popup "+150", then count from 1200
        // to 1350. The baseline moves to the new score before the animation starts, so the next
        // Change measures from 1350, while the closure keeps from.
        int from = curPreValue;
        if (from == to)
        {
            UIUtils.SetText(label_pre, "[ffae00]{0}[-]", to.ToString());
            return;
        }

        string str = string.Empty;
        if (from > to)
        {
            str = string.Format("[ffae00]-{0}[-]", (from - to).ToString());
        }
        else
        {
            str = string.Format("[ffae00]+{0}[-]", (to - from).ToString());
        }
        curPreValue = to;
        
        ShowPrefAddAnim(str,()=> {
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("性能分增长音效", 44, true));
            animCoroutine = CoroutineManager.StartCoroutine(UIAnimUtils.NumberAddAnim(from, to, (value, state) =>
            {
                UIUtils.SetText(label_pre, "[ffae00]{0}[-]", Convert.ToInt32(value).ToString());
            }));
        });
    }

    private void CloseAnim()
    {
        // The score label keeps whatever value the count had reached. Callers write the final text
        // after this.
        UIUtils.SetActive(obj_anim, false);
        if (animCoroutine != null)
        {
            CoroutineManager.StopCoroutine(animCoroutine);
        }
        animCoroutine = null;
    }

    public void CloseTween()
	{
		// Disables the tweens and hides the popup, but leaves animCoroutine running.
		UITweener[] arrTween = obj_anim.GetComponentsInChildren<UITweener>();
		if(arrTween!=null)
		{
			foreach (var item in arrTween) {
				item.enabled = false;	
			}
		}
		UIUtils.SetActive(obj_anim,false);
	}

    /// <summary>
    /// 显示性能分值增加的动画
    /// </summary>
    private void ShowPrefAddAnim(string str,Action back)
    {
        UIUtils.SetActive(obj_anim, true);

		UIUtils.SetData(label_anim, str);
		UIPanel panel = obj_anim.GetComponent<UIPanel>();
		if (panel != null) {
			// Depth 10 orders the popup's panel against the other NGUI panels.
			panel.depth = 10;
		}
		// Without a tween the finish callback runs at once.
		UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(obj_anim.gameObject);
		if (tween != null)
		{
			// The finish callback is added before Play so that it is in place when the tween ends.
			tween.AddFinish(back);
		}
        UIUtils.SetActive(label_anim, true);
		if (tween != null)
		{
			tween.Play(3, true);
		}
		else
		{
			back();
		}
    }
}
#endregion
