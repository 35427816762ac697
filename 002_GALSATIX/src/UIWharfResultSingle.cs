/*
 * Shows the result of a single draw. OnShow fills one large icon and two text rows from the item
 * table, and it preloads the chest and card effects hidden. PlayOpenTween hides the frame and
 * plays a chest intro on timers before the base open tween runs. OnOpenAnimFinish then reveals the
 * icon, and if the item is a car the player already owned, it converts that car into its debris
 * item. Clicks are blocked with the view collider from the start of the reveal until its last
 * step.
 */
using UnityEngine;
using System;

/// <summary>
/// 抽一回的结果UI
/// </summary>
public class UIWharfResultSingle : UIWharfResultBase
{
    #region member

    private UILabel          _label_ok                 = null;
    private UIScrollText[]   _textArray                = null;
    private UIEquipIconBase  _equipBigIcon             = null;
    private UISprite         _icon_bg                  = null;
    private Transform        _tranf_icon               = null;
    private GameObject       _obj_frame                = null;
    private UIPanel          _panel                    = null;
    private GameObject       _obj_white                = null;
    private GameObject       _obj_icon_5               = null;
    private EChouJiangType   eType;
    private GameObject       _tex_choujiang_eff        = null;
    private GameObject       _obj_choujiang_eff        = null;
    private ItemBaseData     baseData                  = null;
    private int              iCount                    = 0;
    private GameObject       _obj_cg_ef                = null;
    private bool             bShowEffect               = false;
    private GameObject       _obj_choujiang_fan_eff    = null;
    private GameObject       _obj_choujiang_end_eff    = null;
    #endregion

    protected override void CreateComponent()
    {
        base.CreateComponent();

        _obj_white         = UIUtils.FindGameObectByChild(mTransform, "frame/item/icon_white");
        _obj_icon_5        = UIUtils.FindGameObectByChild(mTransform, "frame/item/icon_5");
        _tex_choujiang_eff = UIUtils.FindGameObectByChild(mTransform, "img_choujiang");
        _obj_frame         = UIUtils.FindGameObectByChild(mTransform, "frame");

        _textArray = new UIScrollText[2];

        for (int i = 0; i < 2; ++i)
        {
            _textArray[i] = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "frame/text_row_" + i.ToString());
        }
        _label_ok      = UIUtils.FindComponentByChild<UILabel>(mTransform, "frame/Btn_OK");
        _equipBigIcon  = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/item/item"));
        _icon_bg       = UIUtils.FindComponentByChild<UISprite>(mTransform, "frame/icon_bg");
        _tranf_icon    = UIUtils.FindComponentByChild<Transform>(mTransform, "frame/item");
        _panel         = mTransform.GetComponent<UIPanel>();
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // Expected arguments are the item table id, the count, an int color flag and the draw
        // type. Because the third argument is an int, the base never sets bNotShowDisplay for this
        // panel.
        int  iTableId = (int)args[0];
        iCount        = (int)args[1];
        int iColor    = (int)args[2];
        eType = (EChouJiangType)args[3];

        _tex_choujiang_eff.SetActive(false);

        baseData = TableInit.ItemsInfo[iTableId];
        // Only cars with _iTire above 3 get the extra card effects. The tire also picks the end
        // effect, so tire 5 loads "fx_choujiang-zikb2".
        if (baseData.IsCar() && baseData._iTire > 3)
        {
            bShowEffect = true;
        }
        else
        {
            bShowEffect = false;
        }

        SetScrollText();
        // A color of 0 shows the wish line and a quality line whose key ends in the item quality,
        // so quality 3 gives "WharResult_tip_itemQuality03". Any other value leaves both rows
        // empty.
        if (iColor == 0)
        {
            _textArray[0].text = Language.ValueForKey("WharResult_tip_wish");
            _textArray[1].text = Language.ValueForKey("WharResult_tip_itemQuality0" + ((int)baseData._Quality));
        }
        else 
        {
            _textArray[0].text = string.Empty;
            _textArray[1].text = string.Empty;
        }
 
        // Normal draws and every other type use different chest effects. The chosen effect is
        // loaded hidden and is shown by the 0.5s timer in PlayOpenTween.
        if (eType == EChouJiangType.Normal)
        {
            _obj_choujiang_eff = GlobalUI.LoadUIFX(null, "fx_baoxiang-yin");
        }
        else
        {
            _obj_choujiang_eff = GlobalUI.LoadUIFX(null, "fx_baoxiang-jin");
        }

        _obj_choujiang_fan_eff = GlobalUI.LoadUIFX(_obj_frame, "fx_choujiang-zikb");

        UIUtils.SetActive(_obj_choujiang_eff, false);
        UIUtils.SetActive(_obj_choujiang_fan_eff, false);

        UIUtils.SetData(_label_ok, Language.ValueForKey("balance03_tip_007"));
        _equipBigIcon.transform.Find("label_warn").gameObject.SetActive(false);
        _equipBigIcon.ShowBigBK(iTableId, iCount);
        GlobalUI.OnResetUITweener(_tranf_icon, 3);
    }
    
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        if (go.name == "Btn_OK")
        {
            // 显示下一辆车
            if (!isShowNewCar())
            {
                Singleton<GUIManager>.Instance.OnBack();
            }
            return;
        }
    }

    protected override void PlayOpenTween()
    {
        Action fun_end = () =>
        {
            _tex_choujiang_eff.SetActive(false);
            NGUITools.Destroy(_obj_choujiang_eff);

            _topPack.SetState(true);
            _obj_frame.SetActive(true);
            base.PlayOpenTween();
        };

        // The frame and top bar stay hidden during the intro. At 0.5s the chest image and effect
        // appear with the draw sound. At 2.7s the chest effect is destroyed and the frame returns,
        // and only then does the base open tween run.
        GlobalUI.OnResetUITweener(_tranf_icon, 3);

        _topPack.SetState(false);
        _obj_frame.SetActive(false);
        
        Action fun_begin = () =>
        {
            _tex_choujiang_eff.SetActive(true);
            _obj_choujiang_eff.SetActive(true);
            Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_gacha);
        };

        AddTimer(0.5f, fun_begin);
        AddTimer(2.7f, fun_end);
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // Clicks are blocked here. Each branch of fun_end re-enables them, either directly or
        // through the callback at the end of the conversion tween.
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);

        Action fun_end = () =>
        {
            // An owned car is converted after a further 1s. A new car or any non-car item ends the
            // reveal at once, with the tier effect added for high-tier cars.
            if (IsOldCar(baseData._ItemId))
            {
                AddTimer(1f, () => 
                {
                    PlayChangeEffect(baseData._ItemId); 
                });
            }
            else
            {
                if (bShowEffect)
                {
                    int iFx = baseData._iTire - 3;
                    _obj_choujiang_end_eff = GlobalUI.LoadUIFX(_tranf_icon.gameObject, "fx_choujiang-zikb" + iFx.ToString());
                    _obj_choujiang_end_eff.SetActive(true);
                }
                Singleton<GUIManager>.Instance.SetCurViewCollider(true);
            }
        };

        Action fun_start = () =>
        {
            uiPlayTween.AddFinish(fun_end);
            uiPlayTween.Play(3, true);
            GuideStatic.CallBackAfterSave();
            GuideStatic.checkOpenGuide();
            if (bShowEffect)
            {
                _obj_choujiang_fan_eff.SetActive(true);
            }
        };

        // The icon tween group starts 1s after the open animation ends. The guide checks and the
        // card-back effect run at the same moment.
        AddTimer(1f, fun_start);

        GlobalUI.CheckOpenTaskNotice();
    }

    protected override void OnCloseAnimFinish()
    {
        base.OnCloseAnimFinish();
        // These effects are created during the reveal, so they are destroyed when the close
        // animation ends.
        NGUITools.Destroy(_obj_cg_ef);
        NGUITools.Destroy(_obj_choujiang_fan_eff);
        NGUITools.Destroy(_obj_choujiang_end_eff);
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        for (int i = 0, iMax = _textArray.Length; i < iMax; i++)
        {
            _textArray[i] = null;
        }
        _textArray = null;
        _label_ok = null;
        _equipBigIcon.ClearDataComponent();
        _equipBigIcon = null;
        baseData = null;
    }

    void SetScrollText()
    {
        _textArray[0].SetDepthAndTextType(_panel, EScrollTextType.Gold);
        _textArray[1].SetDepthAndTextType(_panel, EScrollTextType.Gold);
    }

    private void PlayChangeEffect(int id)
    {
        // The owned car becomes its debris item: the id comes from the car table and the amount
        // comes from the item's _ExtraValue.
        int debrisId = TableInit.CarDataInfo[id]._iDebirsId;
        int debrisCount = TableInit.ItemsInfo[id]._ExtraValue;

        _obj_cg_ef = GlobalUI.LoadUIFX(_equipBigIcon.gameObject, "fx_choujiang-zhuanhuan02");
        _obj_cg_ef.SetActive(true);

        // Runs when the flip finishes. It shows the warning label, adds the end effect for
        // high-tier cars and re-enables clicks.
        EventDelegate.Callback action = new EventDelegate.Callback(()=>{
            _equipBigIcon.transform.Find("label_warn").gameObject.SetActive(true);

            if (bShowEffect)
            {
                _obj_choujiang_end_eff = GlobalUI.LoadUIFX(_obj_frame, "fx_choujiang-zika1");
                _obj_choujiang_end_eff.SetActive(true);
            }

            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        });

        PlayChangeTween(_equipBigIcon.gameObject, action);
        // The 1s delay matches the second tween's delay in PlayChangeTween, so the icon switches
        // to the debris just as it starts opening from near-zero width.
        AddTimer(1f, () =>
        {
            _equipBigIcon.ShowBigBK(debrisId, debrisCount);
        });

    }
}
