/*
 * Shows the outcome of an equipment advancement. OnShow takes the item before, the item after and
 * a success flag, then displays the before item. PlayOpenTween loads fresh effect objects, shows
 * the charge effect and plays a success or failure sound. After 2.7 seconds the after item
 * replaces the before item, and the success or failure effect plays with a sound event. Another
 * 2.3 seconds later, playAdvNext swaps two effect children and unlocks clicks, so input is ignored
 * for about 5 seconds after opening.
 */
using UnityEngine;

public class UIEquipStrengthenResult : UIBase
{
    // “继续”按钮上的文字
    protected UILabel label_next;

    //大装备icon星
    protected UISprite icon_bigStar;

    //大装备icon
    protected UIStrengthenEquipItem equipItem;

    //增星特效层
    protected GameObject obj_frame;

    //特效
    protected GameObject obj_success_ef;

    protected GameObject obj_failed_ef;

    protected GameObject obj_xuli_ef;
    /// <summary>
    /// Effects are loaded here and again in PlayOpenTween. The continue label stays hidden until
    /// the open animation finishes.
    /// </summary>
    protected override void CreateComponent()
    {
        CreateCollider();
        label_next = UIUtils.FindComponentByChild<UILabel>(transform, "frame/Btn_next");
        icon_bigStar = UIUtils.FindComponentByChild<UISprite>(transform,"frame/item_equip/bigStar");
        equipItem = new UIStrengthenEquipItem(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/item_equip"));
        obj_frame = UIUtils.FindGameObectByChild(transform, "frame");

        loadUIFX();
        UIUtils.SetActive(label_next, false);
    }

    // 增星是否成功
    private bool bSuccess;
    private EquipItem advPrevItem;
    private EquipItem advNextItem;

    #region 数据清除


    public override void ClearUIData()
    {
        base.ClearUIData();
        icon_bigStar = null;
        equipItem.ClearDataComponent();
        equipItem = null;
        obj_frame = null;

        obj_success_ef = null;
        obj_failed_ef = null;
        obj_xuli_ef = null;

        advPrevItem = null;
        advNextItem = null;
    }
    #endregion


    /// <summary>
    /// args must hold the previous item, the next item and a boxed bool, otherwise the bool cast
    /// throws. Clicks are locked again on every show.
    /// </summary>
    protected override void OnShow(params object[] args)
    {
        base.OnShow();

        isCanClick = false;

        advPrevItem = args[0] as EquipItem;
        advNextItem = args[1] as EquipItem;

        bSuccess = (bool)args[2];
        equipItem.Show(advPrevItem);
        UIUtils.SetText(label_next, "balance03_tip_007");
    }

    bool isCanClick;
    /// <summary>
    /// Both the continue button and the empty backdrop go back, but only once playAdvNext has set
    /// isCanClick.
    /// </summary>
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        if (!isCanClick)
        {
            return;
        }
        switch (go.name)
        {
            // “继续” 回到上一个界面
            case "Btn_next":
            case "Btn_Empty":
                 Singleton<GUIManager>.Instance.OnBack();
                break;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        GlobalUI.CheckOpenTaskNotice();
    }


    protected override void PlayOpenTween()
    {
        loadUIFX();
        UIUtils.SetActive(obj_xuli_ef, true);
        base.PlayOpenTween();
        PlaySound(bSuccess);

        AddTimer(2.7f, () =>
        {
            // 本来是关闭动画时修改数据，现在会有空白一帧，so改成关闭动画2.7秒时修改数据
            equipItem.Show(advNextItem);
            if (bSuccess)
            {
                playAdvNext(obj_success_ef);
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("进阶成功音效", 45,true));
            }
            else
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("进阶失败音效", 46,true));
                playAdvNext(obj_failed_ef);
            }
        });
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        UIUtils.SetActive(label_next, true);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Destroying the effects here is why loadUIFX runs again on each open.
        GameObject.Destroy(obj_success_ef);
        GameObject.Destroy(obj_failed_ef);
        GameObject.Destroy(obj_xuli_ef);
    }

    private void playAdvNext(GameObject obj_success)
    {
        // Works on whichever effect is passed, success or failure, so both prefabs need these two
        // children.
        GameObject obj_No = UIUtils.FindGameObectByChild(obj_success.transform, "3_NO (1)");
        GameObject obj_plane = UIUtils.FindGameObectByChild(obj_success.transform, "plane_fang");
        UIUtils.SetActive(obj_No, true);
        UIUtils.SetActive(obj_plane, false);
        UIUtils.SetActive(obj_success, true);

        AddTimer(2.3f, () =>
        {
            // 解决文字提前问题
            UIUtils.SetActive(obj_No, false);
            UIUtils.SetActive(obj_plane, true);

            isCanClick = true;

            // Guide callbacks run only after a successful advancement.
            if (bSuccess)
            {
                // 升阶
                GuideStatic.CallBackAfterSave();
                GuideStatic.checkOpenGuide();
            }

        });
    }

    private void loadUIFX()
    {
        // Non-Chinese languages load the success and failure variants with the _English suffix.
        // The charge effect has a single version.
        bool Ischinese = Language.isChinese;
        obj_failed_ef = GlobalUI.LoadUIFX(obj_frame, "fx_shibai_ef" + (Ischinese ? string.Empty : "_English"));
        UIUtils.SetActive(obj_failed_ef, false);

        obj_success_ef = GlobalUI.LoadUIFX(obj_frame, "fx_chenggong_ef" + (Ischinese ? string.Empty : "_English"));
        UIUtils.SetActive(obj_success_ef, false);

        obj_xuli_ef = GlobalUI.LoadUIFX(obj_frame, "fx_xuli_ef");
        UIUtils.SetActive(obj_xuli_ef, false);
    }

    private void PlaySound(bool _success)
    {
        if (_success)
        {
            Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_upgrade);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_upgrade_fail);
        }
    }
}
