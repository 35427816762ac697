/*
 * Sign-in activity panel with a top strip of five cumulative rewards and a bottom wrap list of
 * seven recycled rows. OnInit finds the top icons, keying each by its game object instance id, and
 * clones the bottom prefab seven times. OnShow fills the top strip from sign-in table type 2 and
 * sizes the bottom list from the type 1 reward count. Clicking a top reward checks that it is
 * unclaimed and the sign-in history is long enough, then sends a sign-in request. On success the
 * icon is marked claimed and any newly added activity car is shown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 触屏多界面_签到界面
/// </summary>
public class UIActivityRight_SignIn : UIActivityRight_Base
{

    private UIScrollView scroll_view;
    private UIWrapContent wrapContent;
    private UIWrapContentExtend extend;
    private GameObject obj_prefab;
    private Dictionary<int, UIActivitySignInItemPack> dicSignInItem;
    private Dictionary<int, UIEquipIconActivity> dicEquipIcon;
    private UIEquipIconActivity prevActivity;

    private SignInModel signInModel;

    private int iOffectItemB;
    private GameBagManagerModel bagModel;

    public UIActivityRight_SignIn(Transform tranf) : base(tranf)
    {
        
    }
    /// <summary>
    /// 清理内存数据
    /// </summary>
    public override void ClearDataComponent()
    {
        // The two dictionaries are emptied after each entry is cleared, but they are kept rather
        // than set to null.
        base.ClearDataComponent();

        scroll_view = null;
        wrapContent = null;
        extend = null;
        obj_prefab = null;

        foreach (var item in dicSignInItem)
        {
            item.Value.ClearDataComponent();
        }
        dicSignInItem.Clear();
        foreach (var item in dicEquipIcon)
        {
            item.Value.ClearDataComponent();
        }
        dicEquipIcon.Clear();

        prevActivity = null;

        signInModel = null;
        bagModel = null;
    }
    #region 初始化组件
    protected override void OnInit()
    {
        base.OnInit();
        signInModel = ModelManager.GetModel<SignInModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        dicEquipIcon = new Dictionary<int, UIEquipIconActivity>();
        dicSignInItem = new Dictionary<int, UIActivitySignInItemPack>();
        UIEquipIconActivity equip = null;
        GameObject objItem = null;
        // All of top/reward/item_0 to item_4 must exist. Each starts hidden until OnInitItemTop
        // finds table data for it.
        for (int i = 0; i < 5; i++)
        {
            objItem = UIUtils.FindGameObectByChild(transform, "top/reward/item_" + i.ToString());
            equip = new UIEquipIconActivity(objItem.transform);
            UIEventListener.Get(objItem).onClick = OnActivityItem;
            // The instance id is the key, so the click handler can find the icon from the clicked
            // object.
            dicEquipIcon.Add(objItem.GetInstanceID(), equip);
            objItem.SetActive(false);
        }
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "bottom/scroll_view");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "bottom/scroll_view/uiwrap");
        extend = UIUtils.FindComponentByChild<UIWrapContentExtend>(transform, "bottom/scroll_view/uiwrap");
        obj_prefab = UIUtils.FindGameObectByChild(transform, "bottom/item");
        addBottomItem();
    }
    #endregion

    #region 行为
    protected override void OnShow()
    {
        base.OnShow();
        OnInitItemTop();
        int count = signInModel.GetSignInRewardItemCount(1);
        wrapContent.maxIndex = 0;
        // The bottom list spans realIndex 0 down to -5 (six rows), or down to -6 (seven rows) when
        // there are more than 30 type 1 reward items; for example, a count of 31 gives minIndex
        // -6.
        int min = 5;
        if (count > 30)
        {
            min = 6;
        }
        wrapContent.minIndex = -min;
        wrapContent.SortAlphabetically();
        scroll_view.ResetPosition();  
        extend.Init();
    }

    public override void Refresh()
    {
        base.Refresh();
        OnInitItemTop();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Each bottom row runs its own OnUpdate on every update.
        foreach (var item in dicSignInItem)
        {
            item.Value.OnUpdate();
        }
    }
    #endregion

    #region 点击事件
    private void OnActivityItem(GameObject go)
    {
        // The clicked icon is remembered so OnActivityCall can mark it after the response arrives.
        prevActivity = dicEquipIcon[go.GetInstanceID()];
        if (prevActivity._bGet)
            return;
        int count = signInModel.GetHistory().Count;
        // For example, a reward that needs 7 sign-ins with only 5 history entries shows a warning
        // and sends nothing.
        if (prevActivity._signIn._iTimes > count)
        {
            UIPublicManager.OpenDialogWarnText("Activity_tip_signCountNotEnough");
            return;
        }
        // The request carries the reward's required sign-in count, and the reply goes to
        // OnActivityCall.
        ControlManager.GetControl<SignInControl>().SignInHandle(1, 0, prevActivity._signIn._iTimes, OnActivityCall);
    }

    private void OnActivityCall(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        prevActivity.SetGetState(true);
        onShowCar();
    }

    #region Function
    /// <summary>
    /// Icons are walked in dictionary enumeration order with a running index into sign-in table
    /// type 2. The first missing table entry stops the walk, so later icons keep their previous
    /// state.
    /// </summary>
    private void OnInitItemTop()
    {
        int index = 0;
        foreach (var item in dicEquipIcon)
        {
            TableSignIn tableSign = signInModel.GetSignInItem(2, index);
            if (tableSign == null)
                return;
            UIUtils.SetActive(item.Value.gameObject, true);
            item.Value.Show(tableSign);
            // The claimed state comes from the model's check of the required sign-in count.
            bool state = signInModel.CheckSignState(tableSign._iTimes);
            item.Value.SetGetState(state);
            index++;
        }
    }

    /// <summary>
    /// This looks up the cars recorded under "activity". If there are any, it opens the advanced
    /// car panel for the minimum car id of the first one, but only when the bag holds that car.
    /// </summary>
    protected void onShowCar()
    {
        List<int> listPlayer = null;
        bagModel.dicAddNewCar.TryGetValue("activity", out listPlayer);
        if (listPlayer != null && listPlayer.Count > 0)
        {
                   int playerId = TableInit.CarDataInfo.GetMinCarIdByTableId(listPlayer[0])._iCarTableId;
                    CarItem player = null;
                    bagModel.TryGetPlayerByTableId(playerId, out player);
                    if (player != null)
                    {
                        Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(player, true);
                    }
        }
    }
    #endregion

    /// <summary>
    /// The template is hidden, then seven visible rows named item_0 to item_6 are cloned under the
    /// wrap content, and OnInitItemBottom is registered as the row filler.
    /// </summary>
    private void addBottomItem()
    {
        UIUtils.SetActive(obj_prefab, false);
        GameObject item = null;
        UIActivitySignInItemPack Pack = null;
        for (int i = 0; i < 7; i++)
        {
            item = NGUITools.AddChild(wrapContent.gameObject, obj_prefab);
            item.SetActive(true);
            item.name = "item_"+i.ToString();
            Pack = new UIActivitySignInItemPack(item.transform);
            dicSignInItem.Add(item.GetInstanceID(), Pack);
        }
        wrapContent.onInitializeItem = OnInitItemBottom;
    }

    /// <summary>
    /// Rows are found by instance id. The absolute realIndex gives the row's list position, and
    /// Refresh is passed so a row can redraw the top strip.
    /// </summary>
    private void OnInitItemBottom(GameObject go, int wrapIndex, int realIndex)
    {
        int _realIndex = Mathf.Abs(realIndex);
        UIActivitySignInItemPack Pack = dicSignInItem[go.GetInstanceID()];

        Pack.Show(_realIndex, Refresh);
    }
    #endregion
}
