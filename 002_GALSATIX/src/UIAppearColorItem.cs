/*
 * One paint row. Show binds a ColourInfo, tints the icon with the colour from the Colour table and
 * sets a name that depends on the car group. Refresh then sets the lock state from the colour's
 * economic value. A click on an unselected row marks it selected and passes its colour id and
 * itself to the UIAppearCarPaint panel.
 */
using UnityEngine;

/// <summary>
/// 车漆item
/// </summary>
public class UIAppearColorItem : ComponentBase
{
    private UISprite        icon_color;
    private UILabel         label_name;
    private GameObject      obj_lock;
    private GameObject      obj_selected;

    /// <summary>
    /// Set only by Refresh; true while the colour has a positive economic value.
    /// </summary>
    public bool             bLock;
    public bool             bSelected;

    public ColourInfo       colourInfo;


    public UIAppearColorItem(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {
        icon_color      = UIUtils.FindComponentByChild<UISprite>(transform, "icon_paint");
        label_name      = UIUtils.FindComponentByChild<UILabel>(transform, "label_paintName");
        obj_lock        = UIUtils.FindGameObectByChild(transform, "icon_lock");
        obj_selected    = UIUtils.FindGameObectByChild(transform, "icon_selected");

        UIEventListener.Get(gameObject).onClick = OnClick;
        gameObject.GetComponent<UIWidget>()._clickSoundName = SoundManager.sfx_menu_click;
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        icon_color      = null;
        label_name      = null;
        obj_lock        = null;
        obj_selected    = null;
        colourInfo      = null;
    }

    public void Show(ColourInfo info , int carGroupNo)
    {
        colourInfo = info;
        TableColourData colorData = TableInit.Colour[colourInfo.iColourTableID];
        icon_color.color = colorData._stColor;
        UIUtils.SetText(label_name, colorData.GetNameTextKeyByCarGroup(carGroupNo));

        Refresh();
    }

    public void SetSelected(bool state)
    {
        bSelected = state;
        obj_selected.SetActive(state);
    }

    public override void Refresh()
    {
        // A positive economic value locks the row. Otherwise bLock is cleared, and the lock icon
        // is hidden only when GUIManager returns a UIAppearCarPaint panel.
        if (colourInfo.iEconomicValue > 0)
        {
            bLock = true;
            obj_lock.SetActive(true);
        }
        else
        {
            bLock = false;
            UIAppearCarPaint panel = Singleton<GUIManager>.Instance.GetPanel<UIAppearCarPaint>();
            if (panel == null)
                return;

            obj_lock.SetActive(false);
        }
    }


    private void OnClick(GameObject go)
    {
        if (bSelected)
            return;

        UIAppearCarPaint panel = Singleton<GUIManager>.Instance.GetPanel<UIAppearCarPaint>();
        // Without the panel the click does nothing, not even marking the row selected.
        if (panel == null)
            return;

        // The row marks itself before it notifies the panel.
        SetSelected(true);

        panel.OnSelect(colourInfo.iColourTableID, this);
    }
}
