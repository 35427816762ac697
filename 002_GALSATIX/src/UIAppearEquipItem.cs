/*
 * One decal row. Show binds a CApplique, Refresh sets either the lock state or the clear look, and
 * the Applique table supplies the icon, name and vip text. Id 0 is the clear entry, drawn with a
 * fixed sprite and the unequip text. A click on an unselected row marks it and passes its decal id
 * and itself to the UIAppearEquip panel, if that panel is found.
 */
using UnityEngine;

public class UIAppearEquipItem : ComponentBase
{
    private UILabel                         label_name;
    private UISprite                        icon_applique;
    private GameObject                      obj_lock;
    private GameObject                      obj_selected;
    private UILabel                         label_vip;                  //vip限制等级

    public CApplique                        applique;
    public bool                             bLock;
    public bool                             bSelected;

    public UIAppearEquipItem(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {
        label_name      = UIUtils.FindComponentByChild<UILabel>(transform, "label_Name");
        label_vip       = UIUtils.FindComponentByChild<UILabel>(transform, "vip/Label");
        icon_applique   = UIUtils.FindComponentByChild<UISprite>(transform, "icon_applique");
        obj_lock        = UIUtils.FindGameObectByChild(transform, "icon_lock");
        obj_selected    = UIUtils.FindGameObectByChild(transform, "icon_selected");

        UIEventListener.Get(gameObject).onClick = OnClick;
        gameObject.GetComponent<UIWidget>()._clickSoundName = SoundManager.sfx_menu_click;
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_applique       = null;
        label_name          = null;
        obj_lock            = null;
        obj_selected        = null;
        applique            = null;
    }

    public void Show(CApplique app)
    {
        applique = app;

        // A null decal is stored, but the row's visuals are left untouched.
        if (app == null)
        {
            return;
        }

        // Runs before the table lookup, so when the table returns data the icon and name set below
        // replace what Refresh drew.
        Refresh();

        TableAppliqueData _curData = TableInit.Applique[applique.iApplique];
        if (_curData != null)
        {
            icon_applique.spriteName    = _curData._strIconName;
            // MakePixelPerfect resizes the widget to the newly assigned sprite.
            icon_applique.MakePixelPerfect();
            UIUtils.SetText(label_name, Language.ValueForKey(_curData._strNameTextKey));
            UIUtils.SetText(label_vip, _curData._vipLimit);
            Transform parent = label_vip.transform.parent;
            // The vip group is hidden here as in the else branch, so its text is set but not
            // shown.
            UIUtils.SetActive(parent, false);
            
        }
        else
        {
            UIUtils.SetActive(label_vip.transform.parent, false);
        }
    }

    public void SetSelected(bool state)
    {
        bSelected = state;
        obj_selected.SetActive(state);
    }

    public override void Refresh()
    {
        //如果是清除贴花
        if (applique.iApplique == 0)     
        {
            OnBtn_Clear();
            return;
        }

        //如果当前贴花锁定，则显示锁
        if (applique.iEconomicValue > 0)        
        {
            bLock = true;
            obj_lock.SetActive(true);
        }
        else
        {
            bLock = false;
            obj_lock.SetActive(false);
        }
    }

    private void OnBtn_Clear()
    {
        label_name.text = Language.ValueForKey("AppearEquip_tip_UnEquipSlot");
        icon_applique.spriteName = "decal_00";
        icon_applique.MakePixelPerfect();
        obj_lock.SetActive(false);
    }
    public override void OnClick(GameObject go)
    {
        // base.OnClick runs even when the click is then ignored because the row is already
        // selected.
        base.OnClick(go);
        if (bSelected)
            return;

        UIAppearEquip panel = Singleton<GUIManager>.Instance.GetPanel<UIAppearEquip>();
        if (panel != null)
        {
            // The row marks itself before the panel handles the selection.
            SetSelected(true);
            panel.OnSelect(applique.iApplique, this);
        }
    }
}
