/*
 * Shows a chest-opening popup. OnShow takes a title, a list of AddItemInfo rewards and a
 * ContainerType, paints two Box chest graphics from the type's sprite prefix, and fills a recycled
 * NGUI wrap list with equipment icons. The wrap and scroll view stay disabled while the open tween
 * runs. OnOpenAnimFinish switches them on, which lays out the cells through ItemInit. Item effects
 * start hidden, are shown or hidden per cell by the clip callback, and are moved away on close. An
 * optional Action passed as the fourth argument runs once on the empty-area click.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIContainerPop : UIPopBase {

	/// <summary>
	/// 宝箱显示的大小差别不大，显示方式在同一个UI里handle不同
	/// </summary>
	public enum ContainerType
	{
		Yellow,
		Blue,
		Green,
		Purple,
	}

	/// <summary>
	/// Every enum member has an entry here, and Box.Show appends 01, 02 and 03 to the prefix; a
	/// ContainerType cast from an int outside the enum would make the lookup in OnShow throw
	/// KeyNotFoundException.
	/// </summary>
	readonly Dictionary<ContainerType,string> dic_name = new Dictionary<ContainerType, string>{
		{ContainerType.Yellow,"ui-baoxiang-huang"},
		{ContainerType.Blue,"ui-baoxiang-lan"},
		{ContainerType.Green,"ui-baoxiang-lv"},
		{ContainerType.Purple,"ui-baoxiang-zi"}
	};


	//标题
	private UILabel label_title;

	private UILabel label_next;
	//盒子
	private Box box;

	//盒子1
	private Box box1;
	/// <summary>
	/// Holds one icon per child of the wrap, built in child order; ItemInit indexes it by wrapIndex
	/// without a bounds check, so it relies on there being one icon per wrap child.
	/// </summary>
	private List<UIEquipIconBase> list_equip;
	private UIScrollView scrollview;

	private UIWrapContent wrap;

	/// <summary>
	/// Set by OnShow and read by ShowEquipList and ItemInit, so OnShow must run with at least three
	/// arguments before the wrap is enabled.
	/// </summary>
	private List<AddItemInfo> listId;

    private Action onCloseAction;

    protected override void CreateComponent()
    {
        base.CreateComponent();    
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "frame/title/label_title");
        label_next = UIUtils.FindComponentByChild<UILabel>(transform, "Mask/btn_next/label_tach");

        box = new Box(UIUtils.FindComponentByChild<Transform>(transform, "frame/box"));
        box1 = new Box(UIUtils.FindComponentByChild<Transform>(transform, "frame/des/box1"));

        scrollview = UIUtils.FindComponentByChild<UIScrollView>(transform, "frame/scrollview");
        wrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "frame/scrollview/wrap");
        list_equip = new List<UIEquipIconBase>();
        for (int i = 0; i < wrap.transform.childCount; i++)
        {
            list_equip.Add(new UIEquipIconBase(wrap.transform.GetChild(i)));
            list_equip[i].SetStyle(EEquipStyle.Normal, 6000, 1,false);
        }
        // Kept off so that no cell is laid out before OnShow supplies data; OnOpenAnimFinish
        // switches it back on.
        wrap.enabled = false;
        wrap.onInitializeItem = ItemInit;
        wrap.onItemNotAllInClip = OnItemNotAllInClip;
    }



    /// <summary>
    /// Releases the box sprites and each icon's data, then drops the references; PlayCloseTween and
    /// the wrap callbacks read list_equip, so they must not run after this.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        label_title = null;
        box.ClearUIData();
        box = null;
        box1.ClearUIData();
        box1 = null;
        for (int i = 0; i < list_equip.Count; i++)
        {
            list_equip[i].ClearDataComponent();
        }
        list_equip.Clear();
        list_equip = null;
        scrollview = null;
        wrap = null;
    }

    /// <summary>
    /// Moves each icon's effect away as the close tween starts.
    /// </summary>
    protected override void PlayCloseTween()
    {
        base.PlayCloseTween();
        for (int i = 0; i < list_equip.Count; i++)
        {
            list_equip[i].MoveEffectAway();
        }

    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Content is set only when title, item list and type are all present; with fewer arguments
        // the previous title, chests and list stay. A fourth argument that is not an Action stores
        // null, and with three or fewer arguments the earlier callback is kept.
        if (args.Length > 2)
        {
            string title = args[0].ToString();
            listId = (List<AddItemInfo>)args[1];
            ContainerType type = (ContainerType)args[2];

            UIUtils.SetText(label_title, title);
            box.Show(dic_name[type]);
            box1.Show(dic_name[type]);
            ShowEquipList();
        }
        if (args.Length > 3)
        {
            onCloseAction = args[3] as Action;
		}
		UIUtils.SetText (label_next, "ContainerPop_Touch");
    }

    protected override void OnEmpty_Click()
    {
        base.OnEmpty_Click();
        // The callback is cleared after one call, so repeated clicks fire it at most once per
        // OnShow that supplied it.
        if (onCloseAction != null)
        {
            onCloseAction();
            onCloseAction = null;
        }
    }


    protected override void OnOpenAnimFinish()
    {
        // Enabling the wrap and calling WrapContent here lays out the cells and fires ItemInit
        // only after the open animation.
        base.OnOpenAnimFinish();
        wrap.enabled = true;
        scrollview.enabled = true;
        wrap.WrapContent();
    }

    private void ShowEquipList()
    {
        wrap.minIndex = 0;
        wrap.maxIndex = listId.Count;

        // The wrap is enabled only long enough for SortAlphabetically and ResetPosition to re-lay
        // the cells; then both components are switched off again, so the list stays still during
        // the open tween.
        wrap.enabled = true;
        wrap.SortAlphabetically();
        scrollview.ResetPosition();
        wrap.enabled = false;
        scrollview.enabled = false;


        // 隐藏装备特效
        for (int i = 0; i < list_equip.Count; i++)
        {
            list_equip[i].HideEffect();
        }
    }

    void ItemInit(GameObject go, int wrapIndex, int realIndex)
    {
        // realIndex can be negative depending on the scroll axis, so its absolute value is used as
        // the list position; e.g. realIndex -2 with three items shows item 2, while with two items
        // it hides the cell.
        var index = Math.Abs(realIndex);
        if (index >= listId.Count)
        {
            go.SetActive(false);
            return;
        }
        go.SetActive(true);
        // The icon is cleared and redrawn only when BeChanged returns true for this item's table
        // id and count.
        if (list_equip[wrapIndex].BeChanged(listId[index]._iItemTableId, listId[index]._iNum))
        {
            list_equip[wrapIndex].ClearEffect();
            list_equip[wrapIndex].ShowBigBK(listId[index]._iItemTableId, listId[index]._iNum);
        }
        CAppLogPrint.InfoFormat("xx->ItemInit");


    }


    void OnItemNotAllInClip(GameObject go, int wrapIndex, bool bInClip)
    {
        // Skips a wrapIndex that has no matching icon.
        if (list_equip.Count <= wrapIndex) return;
        if (bInClip)
        {
            list_equip[wrapIndex].ShowEffect();
        }
        else
        {
            list_equip[wrapIndex].HideEffect();
        }
    }


    /// <summary>
    /// Wraps the body, cover and two light sprites of one chest graphic; the popup uses one Box for
    /// frame/box and one for frame/des/box1.
    /// </summary>
    class Box
    {
        private UISprite icon_cover;

        private UISprite icon_body;

        private UISprite icon_light;
        private UISprite icon_light1;

        public Box(Transform tranf)
        {
            icon_cover = UIUtils.FindComponentByChild<UISprite>(tranf, "icon_cover");
            icon_body = UIUtils.FindComponentByChild<UISprite>(tranf, "icon_body");
            icon_light = UIUtils.FindComponentByChild<UISprite>(tranf, "icon_body/icon_light");
            icon_light1 = UIUtils.FindComponentByChild<UISprite>(tranf, "icon_body/icon_light (1)");
        }

        public void Show(string name)
        {
            // Each sprite name is the type prefix plus a suffix: 01 for the body, 02 for the cover
            // and 03 for both lights.
            UIUtils.SetSprite(icon_body, name + "01",true);
            UIUtils.SetSprite(icon_cover, name + "02",true);
            UIUtils.SetSprite(icon_light, name + "03",true);
			UIUtils.SetSprite(icon_light1, name + "03",true);
        }

        public void ClearUIData()
        {
            icon_cover = null;
            icon_body = null;
            icon_light = null;
            icon_light1 = null;
        }

    }
}
