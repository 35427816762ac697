/*
 * Pop-up that lists, by category, the items a container can give. OnShow accepts either a
 * ChouJiang, whose table id finds the container row, or a Table_Container directly. It clones the
 * first category until there is one per entry of listShowItems, shows those, hides the rest, and
 * stacks them with ResetListInfoPos. Each InfoCategory reads a gift-show row and lays its item ids
 * out in ItemPack rows, cloning the first row as needed and sizing its content widget; each
 * ItemPack fills one icon per child slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 宝箱物品详情
/// </summary>
public class UIWharfInfo : UIPopBase
{
    private UILabel label_title;
    private UILabel label_title_ex;

    private List<InfoCategory> listInfo;

    private int rowGap = 2;

    public override void ClearUIData()
    {
        base.ClearUIData();
        label_title = null;
        label_title_ex = null;
        listInfo.ForEach(item => { item.ClearDataComponent(); });
        listInfo.Clear();
        listInfo = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        label_title = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/icon_top/label_title");
        label_title_ex = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/icon_top/label_des");
        listInfo = new List<InfoCategory>();
        // One InfoCategory per existing grid child; ToString("00") builds names such as item00 and
        // item01, so the children must follow that pattern.
        int count = UIUtils.FindGameObectByChild(this.transform, "adapter/scrollview/grid").transform.childCount;
        for (int i = 0; i < count; i++)
        {
            listInfo.Add(new InfoCategory(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/scrollview/grid/item{0}", i.ToString("00"))));
            listInfo[i].Hide();
        }
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Without an argument the panel keeps whatever it showed last.
        if (args == null || args.Length < 1)
        {
            return;
        }

        UIUtils.SetText(label_title_ex, "Task_tip_containerInfo");

        Table_Container table = null;
        ChouJiang cj = args[0] as ChouJiang;
        if (cj != null)
        {
            table = TableInit.container[cj.tableData.iTableId];
        }
        else
        {
            table = args[0] as Table_Container;
        }

        if (table == null)
        {
            return;
        }

        GameObject goListInfo = UIUtils.FindGameObectByChild(this.transform, "adapter/scrollview/grid");
        GameObject goItem = null;
        // Clones copy listInfo[0] and continue the naming, e.g. the fourth becomes item03.
        while (table.listShowItems.Count > listInfo.Count)
        {
            goItem = NGUITools.AddChild(goListInfo, listInfo[0].gameObject);
            goItem.name = "item" + listInfo.Count.ToString("00");
            listInfo.Add(new InfoCategory(goItem.transform));
        }


        for (int i = 0; i < listInfo.Count; i++)
        {
            if (i < table.listShowItems.Count)
            {
                listInfo[i].Show(table.listShowItems[i]);
            }
            else
            {
                listInfo[i].Hide();
            }
        }

        // Heights come from the content widgets sized in InfoCategory.Show, so stacking must
        // follow the Show loop.
        ResetListInfoPos();
        if (cj != null)
        {
            // A ChouJiang gives the key sTitle plus "_title"; a table gives its localized name
            // followed by the container text.
            UIUtils.SetText(label_title, cj.tableData.sTitle + "_title");
        }
        else
        {
            UIUtils.SetText(label_title, Language.ValueForKey(table.sName) + Language.ValueForKey("Task_tip_container"));
        }
    }

    void ResetListInfoPos()
    {
        for (int i = 1; i < listInfo.Count; i++)
        {
            // Each category sits below the previous one by that one's height plus rowGap; the
            // first keeps its own position.
            listInfo[i].transform.localPosition = listInfo[i - 1].transform.localPosition - Vector3.up * (listInfo[i - 1].Height + rowGap);
        }
    }

    /// <summary>
    /// 礼物分类
    /// </summary>
    class InfoCategory : ComponentBase
    {
        public UILabel label_title;
        UIWidget content;
        List<ItemPack> listItemPack;

        List<int> listId;
        int row;

        /// <summary>
        /// 分类中两排的间距
        /// </summary>
        int rowGap = 2;

        /// <summary>
        /// 分类的高度
        /// </summary>
        public int Height { get { return content == null ? 0 : content.height; } }

        public InfoCategory(Transform tranf) : base(tranf) { }

        public override void ClearDataComponent()
        {
            base.ClearDataComponent();
            label_title = null;
            content = null;
            listItemPack.ForEach(item => { item.ClearDataComponent(); });
            listItemPack.Clear();
            listItemPack = null;
            listId = null;
        }

        protected override void OnInit()
        {
            label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
            content = UIUtils.FindComponentByChild<UIWidget>(transform, "content");
            listItemPack = new List<ItemPack>();
            listItemPack.Add(new ItemPack(UIUtils.FindComponentByChild<Transform>(transform, "content/pack")));
        }

        /// <summary>
        /// 信息显示
        /// </summary>
        /// <param name="id">礼物展示表ID</param>
        public void Show(int id)
        {
            Table_GiftShow table = TableInit.giftShow[id];
            if (transform == null || table == null || listItemPack == null || listItemPack[0] == null)
            {
                return;
            }
            listId = table._listItems;
            // Rows are ids divided by slots per row, plus one; e.g. 7 ids with 5 slots give 7 / 5
            // + 1 = 2 rows.
            row = listId.Count / listItemPack[0].ChildCount + 1;
            Show();
            UIUtils.SetText(label_title, table._sTitle);
        }

        private void Show()
        {
            while (row > listItemPack.Count)
            {
                GameObject go = NGUITools.AddChild(content.gameObject, listItemPack[0].gameObject);
                listItemPack.Add(new ItemPack(go.transform));
                go.name = "pack" + listItemPack.Count;
                // A clone starts at the template's position and moves down by one row height per
                // earlier row plus rowGap; e.g. the third row moves 2 × Height + 2.
                go.transform.localPosition -= Vector3.up * ((listItemPack.Count - 1) * listItemPack[0].Height + rowGap);
            }
            // 124 plus one rounded-up row pitch per extra row; e.g. Height 100 and 2 rows give 124
            // + 102 = 226.
            content.height = 124 + Mathf.CeilToInt(listItemPack[0].Height + rowGap) * (row - 1);
            for (int i = 0; i < listItemPack.Count; i++)
            {
                if (i < row)
                {
                    // Row i starts at id i × slots per row, so with 5 slots row 1 shows ids 5 to
                    // 9.
                    listItemPack[i].Show(listId, listItemPack[0].ChildCount * i);
                }
                else
                {
                    listItemPack[i].Hide();
                }

            }
            SetState(true);
        }
    }

    /// <summary>
    /// 一行物品的显示控制
    /// </summary>
    class ItemPack : ComponentBase
    {
        public List<UIEquipIconBase> listItem;

        public int ChildCount { get; private set; }
        public float Height { get; private set; }

        public ItemPack(Transform tranf) : base(tranf) { }

        public override void ClearDataComponent()
        {
            base.ClearDataComponent();
            ChildCount = 0;
            listItem.ForEach(item => { item.ClearDataComponent(); });
            listItem.Clear();
            listItem = null;
        }

        public void Show(List<int> listId, int startIndex)
        {
            if (transform == null)
            {
                CAppLogPrint.ErrorFormat("ItemPack.transform null (Show)");
                return;
            }
            for (int i = 0; i < ChildCount; i++)
            {
                // Slots past the end of the id list are hidden; e.g. 7 ids starting at 5 fill two
                // slots.
                if (i < listId.Count - startIndex)
                {
                    listItem[i].SetState(true);
                    listItem[i].ShowSmallIcon(listId[startIndex + i]);
                }
                else
                {
                    listItem[i].Hide();
                }
            }
        }

        protected override void OnInit()
        {
            if (transform == null)
            {
                CAppLogPrint.ErrorFormat("ItemPack.transform null (OnInit)");
                return;
            }
            ChildCount = transform.childCount;
            listItem = new List<UIEquipIconBase>();
            for (int i = 0; i < ChildCount; i++)
            {
                listItem.Add(new UIEquipIconBase(transform.GetChild(i)));
                listItem[i].SetShowDetails(true);
                listItem[i].Hide();
            }
            if (listItem.Count > 0)
            {
                // Row height is the first icon's BoxCollider height times its scale; without a
                // collider it stays 0.
                BoxCollider bc = listItem[0].transform.GetComponent<BoxCollider>();
                if (bc)
                {
                    Height = bc.size.y * bc.transform.localScale.y;
                }
            }
        }
    }
}
