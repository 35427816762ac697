/*
 * Shows one activity in the plain layout. OnShow takes the style's first child id, fetches that
 * activity's data, and Refresh then fills the picture, title, time and content. Refresh also
 * decides whether the prize strip is shown and which of the forward and go buttons appear. Both
 * buttons route to OnClick, which acts on logicId: 5 and 6 open the target view while unopened and
 * otherwise claim the reward, any other non-zero id claims, and 0 does nothing. A successful claim
 * refreshes the whole panel. Clicking one of up to three item slots opens a detail view for the
 * matching prize.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 触屏普通界面展示
/// </summary>
public class UIActivityRight_Normal : UIActivityRight_Base
{
    private LoadTextureUI loadUI;        //左边的图片
    private UILabel label_title;         //右边标题
    private UILabel label_time_text;     //右边活动时间文本固定
    private UILabel label_time;          //右边活动时间
    private UILabel label_content_text;  //活动内容文本固定
    private UILabel label_content;      //活动内容
    private GameObject obj_item;        //奖励道具
    private List<UIEquipIconBase> listEquip;//道具对象
    private UIButton btn_forward; 	     //达成目标装备后，按钮看所有车辆
    private ActivityDataBase dataBase;   //活动数据
    private ActivityControl activityControl;
    private List<stItemInfo> items;//道具信息
    private UIButton btn_go;

    public UIActivityRight_Normal(Transform tranf) : base(tranf)
    {

    }

    /// <summary>
    /// Each icon in listEquip is cleared before the list, the cached activity data and the item
    /// list are dropped.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        foreach (UIEquipIconBase item in listEquip)
        {
            item.ClearDataComponent();
        }
        listEquip.Clear();
        listEquip = null;
        dataBase = null;
        items = null;
    }

    #region 初始化组件


    protected override void OnInit()
    {
        base.OnInit();
        listEquip = new List<UIEquipIconBase>();//道具用
        activityControl = ControlManager.GetControl<ActivityControl>();
        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "loadUI"));
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");//右边标题
        label_time_text = UIUtils.FindComponentByChild<UILabel>(transform, "label_time_text");//右边活动时间文本固定
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "label_time");
        label_content_text = UIUtils.FindComponentByChild<UILabel>(transform, "label_content_text");
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
        obj_item = UIUtils.FindGameObectByChild(transform, "item");//奖励

        btn_forward = UIUtils.FindComponentByChild<UIButton>(transform, "obj_forward");//达成目标装备后，按钮看所有车辆
        btn_go = UIUtils.FindComponentByChild<UIButton>(transform, "obj_go");//前往目标
        

        //初始化3个道具的UI界面
        for (int i = 0, max = 3; i < max; i++)
        {
            GameObject objItem = UIUtils.FindGameObectByChild(transform, "item/item_{0}", i);
            if (objItem == null)
                continue;
            UIEventListener.Get(UIUtils.FindGameObectByChild(transform, "item/item_{0}", i)).onClick = onItemClick;
        }
        
        UIEventListener.Get(btn_forward.gameObject).onClick = OnClick;
        UIEventListener.Get(btn_go.gameObject).onClick = OnClick;
    }

    #endregion

    #region 行为
    protected override void OnShow()
    {
        base.OnShow();
        // This layout shows only the style's first child id.
        int _id = styleBase.GetId(0);
        dataBase = afy.GetData(_id);
        Refresh();

    }

    /// <summary>
    /// 查看道具详情
    /// </summary>
    /// <param name="go"></param>
    public  void onItemClick(GameObject go)
    {
        // The slot index is read from the object name after its first five characters, so "item_2"
        // gives 2. A name not in that form makes int.Parse throw.
        int index = int.Parse(go.name.Substring(5));
        //不符合条件的道具
        if(items.Count <= index)
        {
            return;
        }
        stItemInfo item = items[index];
        // The item is shown in UIBuyView with only an OK button.
        Singleton<GUIManager>.Instance.ShowPanel<UIBuyView>(new object[]{item,EShowBtn_Type.Btn_Type_OK, 0, null});
    }

   public override void OnClick(GameObject go)
   {
       base.OnClick(go);
       // For example, logicId 5 with status UnOpen opens the linked view through
       // GlobalUI.ToUIView. After the activity opens, the same click claims the reward if
       // IsCanReward allows it.
       switch (dataBase.tableData.logicId)
       {
           case 0:
               //此活动不需要按钮
               break;

           case 5://去大富翁
           case 6:
               if (dataBase.status == ActivityStatus.UnOpen)
               {
                   GlobalUI.ToUIView(dataBase);
               }
               else
               {
                   if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
                       return;
                   activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId, true);
               }
               break;

           default://领取奖励
               if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
                   return;
               activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId, true);
               break;
       }
   }

   protected override void OnUpdate()
   {
       base.OnUpdate();

       if (styleBase == null)
           return;

       // The time text is rewritten every update only for timeType 3 activities.
       if (styleBase.activityData.timeType == 3)
       {
           UIUtils.SetData(label_time,styleBase.GetDate());
       }
   }
    /// <summary>
   /// 刷新数据
    /// </summary>
   public override void Refresh()
   {
       base.Refresh();
       loadUI.Show(styleBase.activityData.limitIcon, true);
       RefreshUI();
       InitItem();
       InitButton();
   }

   /// <summary>
   /// 刷新标题，时间和活动内容
   /// </summary>
    private void RefreshUI()
   {
       UIUtils.SetText(label_title, dataBase.tableData.sName);
       UIUtils.SetText(label_time_text, "activity_00");
       UIUtils.SetText(label_content_text, "activity_01");
       UIUtils.SetText(label_time, styleBase.activityData.activityNameDes);
       UIUtils.SetText(label_content, styleBase.activityData.des);

   }

   /// <summary>
   /// 显示任务道具
   /// </summary>
    private void InitItem()
   {
       // With no prize entries, the prize strip is hidden and items keeps whatever it held before.
       if (dataBase.tableData.prizeItem.Count < 1)
       {
           UIUtils.SetActive(obj_item, false);
           return;
       }
       UIUtils.SetActive(obj_item, true);
       //获取道具信息
       items = activityControl.GetItemsByPrizeItem(dataBase.tableData.iTableId);
   }

   /// <summary>
   /// Both buttons start hidden, and only logicId 0 shows one: forward while the activity is open,
   /// go while it is neither open nor finished, and none once it is finished.
   /// </summary>
   private void InitButton()
   {
       UIUtils.SetActive(btn_forward, false);
       UIUtils.SetActive(btn_go, false);
       switch (dataBase.tableData.logicId)
       {
           case 0:
               if (dataBase.IsOpen())
               {
                   UIUtils.SetActive(btn_forward, true);
               }
               else if (!dataBase.IsFinish())
               {
                   UIUtils.SetActive(btn_go, true);
               }
               break;

           default:
               //领取奖励走刷新机制
               break;
       }
   }

    /// <summary>
    /// On failure, the error code is shown in an OK dialog. On success the panel is refreshed so
    /// the text, prize list and buttons are redrawn.
    /// </summary>
    private void OnResult_Reward(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        Refresh();
    }
    #endregion
}
