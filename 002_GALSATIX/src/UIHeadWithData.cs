/*
 * One selectable avatar or avatar-frame cell. OnInit caches the avatar model and child widgets,
 * hides the selection marker and routes clicks to OnHeadClick. Show looks up the avatar row by id,
 * shows either the head or the frame sprite, and adds a lock for avatars the player lacks that
 * have unlock conditions. A click on an unselected cell marks it selected and passes the cell to
 * the callback from SetAction; the cell never deselects itself, so SetSelect(false) has to come
 * from outside.
 */
using UnityEngine;

public class UIHeadWithData : ComponentBase
{
    public UIHeadWithData(Transform tranf) : base(tranf) { }
    #region Component
    private UISprite icon_frame;
    private UISprite icon_head;
    private GameObject obj_select;
    private GameObject obj_lock;
    #endregion
    #region Logic
    private bool bSelect = false;
    /// <summary>
    /// Row for the last id passed to Show; null when that id has no table row.
    /// </summary>
    public Table_Avatar curAvatar;
    private System.Action<UIHeadWithData> selectAction;
    private AvatarManagerModel avatarModel;
    protected override void OnInit()
    {
        avatarModel = ModelManager.GetModel<AvatarManagerModel>();
        icon_frame = UIUtils.FindComponentByChild<UISprite>(transform, "icon_frame");
        icon_head = UIUtils.FindComponentByChild<UISprite>(transform, "icon_head");
        obj_select = UIUtils.FindGameObectByChild(transform, "icon_select");
        obj_lock = UIUtils.FindGameObectByChild(transform, "icon_lock");
        UIUtils.SetActive(obj_select, false);
        UIEventListener.Get(gameObject).onClick = OnHeadClick;
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
    }

    /// <summary>
    /// 显示头像界面
    /// </summary>
    /// <param name="bHead">true头像，flase头像框</param>
    public void Show(int id, bool bHead)
    {
        // Everything is hidden first so a reused cell keeps no head, frame or lock from a previous
        // id.
        UIUtils.SetActive(icon_frame, false);
        UIUtils.SetActive(icon_head, false);
        UIUtils.SetActive(obj_lock, false); //默认都解锁

        curAvatar = TableInit.Avatar.GetAvatarBuyId(id);
        if (curAvatar == null)
        {
            // Unknown id hides the whole cell and leaves curAvatar null.
            UIUtils.SetActive(gameObject, false);
            return;
        }
        if (bHead)
        {
            UIUtils.SetActive(icon_head, true);
            UIUtils.SetData(icon_head, curAvatar.sAvatarPicName);
        }
        else
        {
            UIUtils.SetActive(icon_frame, true);
            UIUtils.SetData(icon_frame, curAvatar.sAvatarPicName);
        }

        //是否显示解锁状态
        if (avatarModel.CheckIsHaveHead(id) == false)
        {//未拥有
            // An unowned avatar with no unlock conditions shows no lock.
            if (curAvatar._conditionList.Count > 0)
            {//有解锁条件
                obj_lock.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置图标的选中
    /// </summary>
    /// <param name="action"></param>
    public void SetAction(System.Action<UIHeadWithData> action)
    {
        selectAction = action;
    }
    /// <summary>
    /// 控制选中状态是否显示
    /// </summary>
    /// <param name="state"></param>
    public void SetSelect(bool state)
    {
        // Without the marker the call does nothing, and bSelect is not updated either.
        if (obj_select == null)
            return;
        bSelect = state;
        UIUtils.SetActive(obj_select, state);
    }
    private void OnHeadClick(GameObject go)
    {
        // Clicks on an already selected cell are ignored, so the callback runs once per selection.
        if (bSelect)
            return;
        SetSelect(true);
        if (selectAction != null)
            selectAction(this);
    }
    #endregion
}
